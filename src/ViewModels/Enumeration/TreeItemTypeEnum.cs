namespace VideoClient.ViewModels.Enumeration
{
    /// <summary>
    /// 树节点类型
    /// </summary>
    public enum TreeItemTypeEnum
    {
        /// <summary>
        /// 分组节点
        /// </summary>
        GroupViewModel,
        /// <summary>
        /// 摄像头根节点
        /// </summary>
        IPCameraRoot,
        /// <summary>
        /// 摄像头节点
        /// </summary>
        IPCamera
    }
}
