namespace garnotix.units
{
    /// <summary>
    /// A dispatched message: its type name and arguments.
    /// </summary>
    public class Message
    {
        public string type;
        public object[] args;
    }
}
