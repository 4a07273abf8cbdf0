using System.Collections.Generic;
using VideoClient.DataAccess.QuabeTix.DataModel;
using VideoClient.ViewModels;

namespace VideoClient.DataAccess
{
    /// <summary>
    /// 数据访问器接口
    /// </summary>
    public interface IDataAccessor
    {
        /// <summary>
        /// 初始化数据访问器
        /// </summary>
        /// <param name="userToken">用户token</param>
        /// <param name="recvTimeout">超时时间, 毫秒数</param>
        /// <returns>成功返回0, 失败返回非0</returns>
        int Initialize(string userToken, int recvTimeout);

        /// <summary>
        /// 释放数据访问器
        /// </summary>
        /// <returns>成功返回0, 失败返回非0</returns>
        int Release();

        /// <summary>
        /// 从服务获取设备列表, 失败返回null
        /// </summary>
        IEnumerable<IPCameraViewModel> GetAllDevices();

        /// <summary>
        /// 在局域网中搜索设备
        /// </summary>
        IEnumerable<IPCameraViewModel> GetAllDevicesEx();

        /// <summary>
        /// 获取当前IP, 失败返回空字符串
        /// </summary>
        string GetCurrentIP();

        /// <summary>
        /// 上传日志
        /// </summary>
        string UpLoadLog();

        /// <summary>
        /// 刷新token
        /// </summary>
        bool RefreshToken();

        /// <summary>
        /// 获取设备的连接密码和P2PID
        /// </summary>
        /// <param name="deviceID">设备ID</param>
        /// <param name="pincode">PIN码, 未设置时为null</param>
        ConnectionPassword GetConnectionPassword(string deviceID, string pincode = null);

        /// <summary>
        /// 设备是否在线
        /// </summary>
        bool IsDeviceOnLine(string deviceID);

        /// <summary>
        /// 唤醒设备
        /// </summary>
        bool DeviceAwaken(string deviceID);
    }
}
