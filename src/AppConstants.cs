/*
 * Collects the client's numeric result codes, the names of embedded images and configuration
 * files, two WPF pack URIs and three log-prefix strings, all reached statically through
 * AppConstants. GetMessage is the only logic: a switch that turns a result code into user-facing
 * Chinese text, and for any other code returns a generic sentence that includes the number. The
 * codes fall into bands: small positives, 6001 to 6004 for stream frames, larger positives from
 * 4123 upward, and negatives. Each embedded-resource name must equal the assembly's manifest name,
 * which is the default namespace followed by the folder path joined with dots, so renaming or
 * moving an image or XML file breaks the lookup.
 */
using System.Windows;

namespace VideoClient
{   
    /// <summary>
    /// general constants
    /// </summary>
    public class AppConstants
    {
        /// <summary>
        /// Neither CODE_SUCCESS (0) nor CODE_FAILURE (-1) has a case in GetMessage, so both reach
        /// its default branch; GetMessage(0) returns the generic error sentence ending in 0.
        /// </summary>
        public const int CODE_SUCCESS = 0;
        public const int CODE_FAILURE = -1;
        /// <summary>
        /// Codes 1 through 13 form the general result band, and GetMessage has a case for every one
        /// of them except 5, CODE_DEVICE_PERMISSION.
        /// </summary>
        public const int CODE_FORMAT = 1;
        public const int CODE_RETCODE_UNKNOWN = 2;
        public const int CODE_DEVICE_CONNECT_ERROR = 3;
        public const int CODE_DEVICE_CONNECT_FAILURE = 4;
        public const int CODE_DEVICE_PERMISSION = 5;
        public const int CODE_DEVICE_CAPABILITY = 6;
        public const int CODE_OPEN_CHANNEL_RESOURE = 7;
        public const int CODE_RETCODE_PARA = 8;
        public const int CODE_STATUS = 9;
        public const int CODE_RETCODE_NOTIMPL = 10;
        public const int CODE_RETCODE_UNINSTALL = 11;
        public const int CODE_RETCODE_STOP = 12;
        public const int CODE_RETCODE_GETFAIL = 13;

        /// <summary>
        /// Stream-frame band for parse, decode, encode and render failures, each with its own text
        /// in GetMessage.
        /// </summary>
        public const int CODE_STREAM_PARSE_FAIL = 6001;
        public const int CODE_STREAM_DECODE_FAIL = 6002;
        public const int CODE_STREAM_ENCODE_FAIL = 6003;
        public const int CODE_STREAM_RENDER_FAIL = 6004;

        /// <summary>
        /// In this group only CODE_OPEN_AUDIO_FAILED (11132) has a case in GetMessage; the other
        /// six reach the default branch, which appends the raw number.
        /// </summary>
        public const int CODE_CHANNEL_NOT_OPENED = 4123;
        public const int CODE_OPEN_CHANNEL_FAILURE = 5123;
        public const int CODE_VIDEO_NOT_OPENED = 6123;
        public const int CODE_INVALIDE_PARAMETER = 7123;
        public const int CODE_OPEN_VIDEO_FAILED = 10123;
        public const int CODE_OPEN_AUDIO_FAILED = 11132;
        public const int CODE_OPEN_DEVICE_FAILURE = 12123;

        /// <summary>
        /// Connection-layer codes, all negative; every one except CODE_ER_NOT_INITIALIZED (-12) has
        /// a case in GetMessage.
        /// </summary>
        public const int CODE_ER_FAIL_CREATE_SOCKET = -6;
        public const int CODE_ER_UNLICENSE = -10;
        public const int CODE_ER_NOT_INITIALIZED = -12;
        public const int CODE_DEVICE_ID_INVALID = -14;
        public const int CODE_ER_DEVICE_NOT_LISTENING = -24;
        public const int CODE_ER_FAIL_CONNECT_SEARCH = -27;
        public const int CODE_ER_FAIL_SETUP_RELAY = -42;
        public const int CODE_ER_DEVICE_EXCEED_MAX_SESSION = -48;

        /// <summary>
        /// 设备离线
        /// </summary>
        public const int CODE_DEVICE_OFFLINE = -90;

        /// <summary>
        /// 用户名或密码错误
        /// </summary>
        public const int CODE_USER_OR_PAW_ERROR = -20009;

        /// <summary>
        /// 无效的sid
        /// </summary>
        public const int CODE_ER_INVALID_SID = -20010;

        /// <summary>
        /// 连接超时
        /// </summary>
        public const int CODE_ER_TIMEOUT = -20011;

        /// <summary>
        /// 该通道正在被连接中，请等待5秒后再连接
        /// </summary>
        public const int CODE_ER_IOTC_CHANNEL_IN_USED = -20027;

        /// <summary>
        /// 设备离线
        /// </summary>
        public const int CODE_DEVICE_OFFLINE_ = -100000;

        /// <summary>
        /// 客户端应用程序异常
        /// </summary>
        public const int CODE_APP_EXCEPTION = -100001;

        /// <summary>
        /// 设备处于休眠
        /// </summary>
        public const int CODE_DEVICE_SLEEP = -100002;

        /// <summary>
        /// 设备处于休眠时唤醒设备失败
        /// </summary>
        public const int CODE_DEVICE_SLEEP_FAILD = -100003;




        /// <summary>
        /// 嵌入资源名: 窗体关闭按钮(normal状态)的图片
        /// </summary>
        public const string EMBEDDED_RESOURCE_CLOSE_BUTTON = "VideoClient.Images.FormBaseMI.CloseButtonNormal.png";

        /// <summary>
        /// 嵌入资源名: 窗体关闭按钮(down状态)的图片
        /// </summary>
        public const string EMBEDDED_RESOURCE_CLOSE_BUTTON_DOWN = "VideoClient.Images.FormBaseMI.CloseButtonDown.png";
        /// <summary>
        /// 嵌入资源名: 窗体关闭按钮(hover状态)的图片
        /// </summary>
        public const string EMBEDDED_RESOURCE_CLOSE_BUTTON_HOVER = "VideoClient.Images.FormBaseMI.CloseButtonHover.png";
        /// <summary>
        /// 嵌入资源名: 窗体最大化按钮(normal状态)的图片
        /// </summary>
        public const string EMBEDDED_RESOURCE_MAX_BUTTON = "VideoClient.Images.FormBaseMI.MaxButtonNormal.png";
        /// <summary>
        /// 嵌入资源名: 窗体最大化按钮(down状态)的图片
        /// </summary>
        public const string EMBEDDED_RESOURCE_MAX_BUTTON_DOWN = "VideoClient.Images.FormBaseMI.MaxButtonDown.png";
        /// <summary>
        /// 嵌入资源名: 窗体最大化按钮(hover状态)的图片
        /// </summary>
        public const string EMBEDDED_RESOURCE_MAX_BUTTON_HOVER = "VideoClient.Images.FormBaseMI.MaxButtonHover.png";
        /// <summary>
        /// 嵌入资源名: 窗体最小化按钮(normal状态)的图片
        /// </summary>
        public const string EMBEDDED_RESOURCE_MINI_BUTTON = "VideoClient.Images.FormBaseMI.MiniButtonNormal.png";
        /// <summary>
        /// 嵌入资源名: 窗体最小化按钮(down状态)的图片
        /// </summary>
        public const string EMBEDDED_RESOURCE_MINI_BUTTON_DOWN = "VideoClient.Images.FormBaseMI.MiniButtonDown.png";
        /// <summary>
        /// 嵌入资源名: 窗体最小化按钮(hover状态)的图片
        /// </summary>
        public const string EMBEDDED_RESOURCE_MINI_BUTTON_HOVER = "VideoClient.Images.FormBaseMI.MiniButtonHover.png";
        /// <summary>
        /// 嵌入资源名: 窗体复原按钮(normal状态)的图片
        /// </summary>
        public const string EMBEDDED_RESOURCE_RESTORE_BUTTON = "VideoClient.Images.FormBaseMI.RestoreButtonNormal.png";
        /// <summary>
        /// 嵌入资源名: 窗体复原按钮(down状态)的图片
        /// </summary>
        public const string EMBEDDED_RESOURCE_RESTORE_BUTTON_DOWN = "VideoClient.Images.FormBaseMI.RestoreButtonDown.png";
        /// <summary>
        /// 嵌入资源名: 窗体复原按钮(hover状态)的图片
        /// </summary>
        public const string EMBEDDED_RESOURCE_RESTORE_BUTTON_HOVER = "VideoClient.Images.FormBaseMI.RestoreButtonHover.png";

        /// <summary>
        /// 嵌入资源名: 主导航栏配置文件
        /// </summary>
        public const string EMBEDDED_RESOURCE_NAME_MAINMENU_CONFIG = "VideoClient.Configs.MainMenuConfig.xml";

        /// <summary>
        /// 嵌入资源名: 应用程序配置文件
        /// </summary>
        public const string EMBEDDED_RESOURCE_NAME_APP_CONFIG = "VideoClient.Configs.AppConfig.xml";

        /// <summary>
        /// 嵌入资源名: 产品介绍xml
        /// </summary>
        public const string EMBEDDED_RESOURCE_NAME_PRODUCTINTRODUCTION = "VideoClient.Configs.ProductIntroduction.xml";

        /// <summary>
        /// 嵌入资源名: Log4Net配置文件
        /// </summary>
        public const string EMBEDDED_RESOURCE_LOG4NET = "VideoClient.Configs.log4net.xml";

        /// <summary>
        /// 加载界面动画图片列表xml文件Uri
        /// </summary>
        public const string LoadingFrameAnimationUri = @"pack://application:,,,/VideoClient;component/Images/FrameAnimationLoading/FrameAnimation.xml";

        /// <summary>
        /// 默认摄像机图片地址
        /// </summary>
        public const string DefaultCameraImageUri = @"pack://application:,,,/VideoClient;component/Images/CameraImages/default.jpg";



        /// <summary>
        /// 错误码转换为中文文字
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string GetMessage(int code)
        {
            // C# requires each case label to be a distinct constant, so a new code given the same
            // value as one already listed here stops the build, while a code with no case falls
            // through to default.
            switch (code)
            {
                case CODE_FORMAT: return "格式错误";
                case CODE_RETCODE_UNKNOWN: return "未知错误";
                case CODE_RETCODE_PARA: return "参数错误";
                case CODE_RETCODE_NOTIMPL: return "此功能未实现";
                case CODE_RETCODE_UNINSTALL: return "安装不完全";
                case CODE_RETCODE_STOP: return "手动停止";
                case CODE_RETCODE_GETFAIL: return "获取失败";
                case CODE_OPEN_AUDIO_FAILED: return "打开音频失败";
                case CODE_DEVICE_ID_INVALID: return "设备无效";
                case CODE_DEVICE_CONNECT_FAILURE: return "设备连接超时";
                case CODE_DEVICE_CAPABILITY: return "能力不足";
                case CODE_OPEN_CHANNEL_RESOURE: return "资源不足";

                case CODE_STREAM_PARSE_FAIL: return "帧数据解析失败";
                case CODE_STREAM_DECODE_FAIL: return "帧数据解码失败";
                case CODE_STREAM_ENCODE_FAIL: return "帧数据编码失败";
                case CODE_STREAM_RENDER_FAIL: return "帧数据渲染失败";

                case CODE_ER_UNLICENSE: return "设备不存在"; 
                // Codes -6, -24 and -42 all map to the same text, so a caller that must tell them
                // apart has to keep the numeric code rather than compare messages.
                case CODE_ER_FAIL_CREATE_SOCKET: return "设备无法连接";
                case CODE_DEVICE_CONNECT_ERROR: return "设备未连接"; 
                case CODE_STATUS: return "设备状态错误";

                // CODE_DEVICE_OFFLINE (-90) and CODE_DEVICE_OFFLINE_ (-100000) are separate values
                // with different texts, so matching one does not match the other.
                case CODE_DEVICE_OFFLINE: return "设备离线";
                case CODE_USER_OR_PAW_ERROR: return "用户名或密码错误";
                case CODE_ER_INVALID_SID: return "操作失败";
                case CODE_ER_TIMEOUT: return "操作超时";
                case CODE_ER_FAIL_CONNECT_SEARCH: return "停止连接";
                case CODE_ER_DEVICE_NOT_LISTENING: return "设备无法连接";
                case CODE_ER_IOTC_CHANNEL_IN_USED: return "AV通道被占用";       //通道被占用
                case CODE_ER_DEVICE_EXCEED_MAX_SESSION: return "连接数超过最大数量";
                case CODE_ER_FAIL_SETUP_RELAY: return "设备无法连接";
                case CODE_DEVICE_OFFLINE_: return "设备掉线";
                // CODE_APP_EXCEPTION and the two sleep codes below share the -1000xx range with
                // CODE_DEVICE_OFFLINE_, apart from the small connection-layer negatives.
                case CODE_APP_EXCEPTION: return "程序异常，请重新启动。";
                case CODE_DEVICE_SLEEP: return "小白处于休眠状态，点击唤醒小白。";
                case CODE_DEVICE_SLEEP_FAILD: return "小白唤醒失败，点击唤醒小白。";

                // An unlisted code stays visible to the user: GetMessage(-12) returns the fixed
                // prefix followed by "-12".
                default: return "操作发生错误，错误码为:" + code.ToString();
            }
        }

        /// <summary>
        /// These prefixes are plain static fields, not const or readonly, so an assignment anywhere
        /// at run time changes the value for every later reader in the process.
        /// </summary>
        public static string LOGUIACTIONLOG = "UI操作--";

        public static string TIMESTATISTICSLOG = "时间统计操作--";

        public static string SYSTEMLOG = "系统操作--";
    }
}
