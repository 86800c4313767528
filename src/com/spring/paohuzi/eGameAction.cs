/*
 * Byte codes for game actions, with None as 0. Only Pao carries a Description attribute.
 */
namespace com.spring.paohuzi 
{
    using System.ComponentModel;

    public enum eGameAction : byte
    {
        None=0,
        Chi=1,
        Peng=2,
        Wei=3,
        /// <summary>
        /// 提牌
        /// </summary>
        OldWei=4,
        [Description("跑")]
        Pao=5,
        Ti=6,
        Hu=7,
        Kan=8
    }
}
