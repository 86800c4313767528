namespace com.spring.paohuzi.socket
{
    /// <summary>
    /// Named numbers of Game.messageDict (src/Resources/Xml/message.xml).
    /// </summary>
    public class EM_MESSAGECODE
    {
        /// <summary>Asks before quitting the game.</summary>
        public const int SYSTEM_CLOSE_APP = 100;
    }
}
