namespace ALMETRA.Operations
{
    using System.ComponentModel;
    /// <summary>
    /// Stored as short. Negative values are general failures, 0 is success, and positive values are
    /// account and binding errors. Names shared with ReturnCode carry other numbers; for example,
    /// DuplicateUserName is 1 here and 6 there, so a raw value must be read with the enum it came
    /// from. Description attributes hold the user-facing text, and the negative members and Ok have
    /// none.
    /// </summary>
    public enum ErrorCode:short
    {
        /// <summary>
        /// 未知错误。
        /// </summary>
        UnknownError = -4,
        /// <summary>
        /// 签名不合法。
        /// </summary>
        InvalidSignature = -3,
        /// <summary>
        /// 提供的参数不合法。
        /// </summary>
        InvalidParameter = -2,
        /// <summary>
        /// There is no summary or Description here, so a display-text lookup for -1 finds nothing.
        /// </summary>
        OperationNotSupported = -1,
        /// <summary>
        /// Zero is also default(ErrorCode), so an unset field reads as Ok.
        /// </summary>
        Ok = 0,
        /// <summary>
        /// 用户名已存在。
        /// </summary>
       [Description("用户名已存在")]
        DuplicateUserName = 1,
        /// <summary>
        /// 该邮箱已被绑定。
        /// </summary>
       [Description("已存在与该电子邮件地址对应的用户名")]
        DuplicateEmail = 2,
        /// <summary>
        /// 提供的密码无效。
        /// </summary>
        [Description("提供的密码无效")]
        InvalidPassword = 3,
        /// <summary>
        /// 提供的电子邮件地址无效。
        /// </summary>
        [Description("提供的电子邮件地址无效")]
        InvalidEmail = 4,
        /// <summary>
        /// 提供的密码问题的应答无效。
        /// </summary>
       [Description("提供的密码取回答案无效")]
        InvalidAnswer = 5,
        /// <summary>
        /// 提供的密码问题无效。
        /// </summary>
        [Description("提供的密码取回问题无效")]
        InvalidQuestion = 6,
       /// <summary>
        /// 提供的用户名无效。
        /// </summary>
       [Description("提供的用户名无效")]
        InvalidUserName =  7,
       /// <summary>
        /// 身份验证提供程序返回了错误。
        /// </summary>
       [Description("身份验证提供程序返回了错误")]
        ProviderError = 8,
       /// <summary>
        /// 已取消用户创建请求。
        /// </summary>
       [Description("已取消用户创建请求")]
        UserRejected = 9,
        /// <summary>
        /// 由于帐户被锁定，不能验证用户。
        /// </summary>
       [Description("因被锁定而无法进行验证")]
        IsLockedOut = 10,
        /// <summary>
        /// 口令历史中已存在令牌。
        /// </summary>
       [Description("令牌无效")]
        InvalidToken = 11,
        /// <summary>
        /// 提供的匿名身份验证为空或者无效。
        /// </summary>
        [Description("提供的用户编号无效")]
        InvalidUserKey= 12,
        /// <summary>
        /// 提供的验证码无效。
        /// </summary>
        [Description("提供的验证码无效")]
        InvalidCode= 13,
        /// <summary>
        /// 提供的内容超过有效期。
        /// </summary>
        [Description("提供的内容超过有效期")]
        TimeOut = 14,
        /// <summary>
        /// 提供的电话号码无效。
        /// </summary>
        [Description("提供的电话号码无效")]
        InvalidPhone = 15,
        /// <summary>
        /// 设备唯一码与设备唯一码存储匹配失败。
        /// </summary>
        [Description("该账号未绑定此设备")]
        InvalidDevice = 16,
        /// <summary>
        /// 已存在与该账号对应的设备唯一码。
        /// </summary>
        [Description("已存在与该用户名对应的设备码")]
        DuplicateDevice = 17,
        /// <summary>
        /// 提供的邮箱未绑定。
        /// </summary>
        [Description("提供的电子邮件地址未绑定")]
        UnBindEmail = 18,
        /// <summary>
        /// 提供的电话号码未绑定。
        /// </summary>
        [Description("提供的电话号码未绑定")]
        UnBindPhone = 19,
        /// <summary>
        /// 提供的主题无效。
        /// </summary>
        [Description("提供的主题无效,最少5个汉字")]
        InvalidSubject = 20,
        /// <summary>
        /// 提供的消息无效。
        /// </summary>
        [Description("提供的内容无效,最少10个汉字")]
        InvalidMessage = 21,
        /// <summary>
        /// 已存在该主题。
        /// </summary>
        [Description("已存在该主题")]
        DuplicateSubject = 22,
        /// <summary>
        /// 超过验证码的使用次数限制.
        /// </summary>
        [Description("超过验证码使用次数限制")]
        LimitSecurity = 23,
        /// <summary>
        /// 该账号已绑定手机。
        /// </summary>
        [Description("该账号已绑定此手机，无须重复绑定")]
        PhoneBound = 24,
        /// <summary>
        /// 该账号已绑定邮箱。
        /// </summary>
        [Description("该账号已绑定此邮箱，无须重复绑定")]
        EmailBound = 25,
        /// <summary>
        /// 该账号已绑定其他手机。
        /// </summary>
        [Description("该账号已绑定其他手机")]
        OtherPhoneBound = 26,
        /// <summary>
        /// 该账号已绑定其他邮箱。
        /// </summary>
        [Description("该账号已绑定其他邮箱")]
        OtherEmailBound = 27,
    }
}
