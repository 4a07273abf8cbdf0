namespace VideoClient.DataAccess.QuabeTix.DataModel
{
    /// <summary>
    /// 申请连接密码的状态, 服务返回的"ret"
    /// </summary>
    public enum PasswordRequestStatus
    {
        // The numbers are picked: 0 for success, so a reply without "ret" is not a failure.
        /// <summary>
        /// 成功
        /// </summary>
        Success = 0,
        /// <summary>
        /// 失败, 如PIN码错误
        /// </summary>
        Faild = 1
    }
}
