using System;
using VideoClient.ViewModels.Enumeration;

namespace VideoClient.ViewModels
{
    /// <summary>
    /// 摄像头节点，树的叶子节点，没有子节点
    /// </summary>
    public class IPCameraViewModel : TreeItemViewModel
    {
        private string cameraImage;

        public override bool HasChildren
        {
            get { return false; }
        }

        public override TreeItemTypeEnum ItemType
        {
            get { return TreeItemTypeEnum.IPCamera; }
        }

        /// <summary>
        /// 设备型号
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// 登录设备的账号
        /// </summary>
        public string Account { get; set; }

        /// <summary>
        /// 登录设备的密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// P2P连接使用的UID
        /// </summary>
        public string cszUID { get; set; }

        /// <summary>
        /// 局域网搜索到的IP
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// 局域网搜索到的端口
        /// </summary>
        public ushort Port { get; set; }

        /// <summary>
        /// 播放库登录设备后返回的句柄，未登录时为0
        /// </summary>
        public int PIMIhandle { get; set; }

        /// <summary>
        /// 最后一次打开视频的时间
        /// </summary>
        public DateTime LastUpdate { get; set; }

        /// <summary>
        /// 是否设置了PIN码
        /// </summary>
        public PinCodeStatusEnum PinCodeStatus { get; set; }

        /// <summary>
        /// 视频状态
        /// </summary>
        public VideoStatusEnum VideoStatus { get; set; }

        /// <summary>
        /// 音频状态
        /// </summary>
        public AudioStatusEnum AudioStatus { get; set; }

        /// <summary>
        /// 对讲状态
        /// </summary>
        public VoiceStatusEnum VoiceStatus { get; set; }

        /// <summary>
        /// 通道状态
        /// </summary>
        public ChannelStatusEnum ChannelStatus { get; set; }

        /// <summary>
        /// 摄像头截图，文件路径或pack URI；设为null再设回原值可让界面重绘
        /// </summary>
        public string CameraImage
        {
            get { return cameraImage; }
            set
            {
                cameraImage = value;
                NotifyPropertyChanged("CameraImage");
            }
        }
    }

    /// <summary>
    /// PIN码状态，由服务返回的isSetPincode转换而来
    /// </summary>
    public enum PinCodeStatusEnum
    {
        /// <summary>
        /// 未设置PIN码
        /// </summary>
        UnUse = 0,
        /// <summary>
        /// 已设置PIN码
        /// </summary>
        Use = 1
    }
}
