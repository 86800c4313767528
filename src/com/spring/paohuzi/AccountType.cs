namespace com.spring.paohuzi
{
	/// <summary>
	/// Numbering starts at 1, so default(AccountType) is 0 and names no account type.
	/// </summary>
	public enum AccountType
	{ 
		/// <summary>
		/// 普通通行证
		/// </summary>
		Spring = 1,
        /// <summary>
        /// QQ
        /// </summary>
		QQ = 2,
        /// <summary>
        /// 新浪微博
        /// </summary>
		Sina = 3,
        /// <summary>
        /// 360
        /// </summary>
		Qihoo = 4,
        /// <summary>
        /// UC
        /// </summary>
        UC = 5,
	}
}
