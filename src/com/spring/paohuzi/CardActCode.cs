namespace com.spring.paohuzi
{
    /// <summary>
    /// Card actions as RoomPanel marks them: eGameAction's Chi, Peng and Hu, and NEXT for Kan.
    /// </summary>
    public enum CardActCode
    {
        EAT = 1,
        COLL = 2,
        WIN = 7,
        NEXT = 8
    }
}
