/*
 * Wraps a camera cloud service's desktop HTTP API and a native LAN search for a video client.
 * Initialize stores a bearer token and a timeout, and CreateRequest stamps them onto every
 * request. The TryRequest overloads send GET or form POST bodies, read the JSON reply, and turn a
 * WebException into a false return plus log lines. Public methods build URLs and form data, call
 * those helpers, then check Status "succeeded" and the nested results before mapping them into
 * view models or plain values. recvTimeout is shared instance state: GetAllDevices raises it
 * during retries and restores it from recvTimeoutTmp, while GetAllDevicesEx finds cameras through
 * interop instead of the service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using VideoClient.Utils;
using VideoClient.ViewModels;
using VideoClient.DataAccess.QuabeTix.DataModel;
using log4net;
using VideoClient.Interop;
using System.Runtime.InteropServices;

namespace VideoClient.DataAccess.QuabeTix
{
    /// <summary>
    /// Implements IDataAccessor over the service's HTTP endpoints, and one instance carries one
    /// user's token. Initialize must run before any request, because CreateRequest reads the header
    /// name and value that Initialize sets.
    /// </summary>
    public class TalvaVoDataAccessor : IDataAccessor
    {
        //判断小米服务接口的最大设备数目
        private const int MAX_DEVICE_COUNT = 5;
        //日志对象
        private static ILog logger = LogManager.GetLogger("TalvaVoDataAccessor");
        //用户token
        private string userToken;

        //http请求headers属性
        private string authKey;

        //http请求headers属性
        private string authValue;

        //http请求超时时间
        private int recvTimeout;

        /// <summary>
        /// Holds a copy of the timeout passed to Initialize. GetAllDevices changes recvTimeout for
        /// its retries and copies this value back afterwards.
        /// </summary>
        private int recvTimeoutTmp;

        /// <summary>
        /// Builds the Authorization header value; for example, token "abc" gives "Bearer abc".
        /// </summary>
        private string InitAuthValue(string value)
        {
            return string.Format("Bearer {0}", value);
        }

        /// <summary>
        /// 创建一个HTTP请求
        /// </summary>
        /// <param name="url">请求的URL</param>
        /// <returns>HttpWebRequest对象</returns>
        private HttpWebRequest CreateRequest(string url)
        {
            // Every request from this class goes through here, so the header value and timeout in
            // effect at call time are captured per request. Later changes to authValue or
            // recvTimeout only affect requests created after them.
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            request.Headers.Add(authKey, authValue);
            // recvTimeout is in milliseconds. GetAllDevices relies on this field being read per
            // request so that its escalating values take effect.
            request.Timeout = recvTimeout;
            // 使用只接受有效证书的验证策略
            ServicePointManager.CertificatePolicy = new ValidCertificatePolicy();
            return request;
        }

        /// <summary>
        /// 尝试HTTP请求, 成功时返回true, TalvaVoResponse对象为输出数据
        /// </summary>
        /// <param name="url">请求的URL</param>
        /// <param name="miResponse">返回的TalvaVoResponse对象</param>
        /// <returns></returns>
        private bool TryRequest<T>(string url, out TalvaVoResponse<T> miResponse)
        {
            // The out value stays null on any failure, so callers must check the bool before using
            // it. Only WebException is caught here; any other exception from the request or from
            // parsing propagates to the caller.
            miResponse = null;
            try
            {
                HttpWebRequest request = CreateRequest(url);
                // GetResponse throws WebException for non-success HTTP status codes as well as for
                // network errors and timeouts. An error status therefore lands in the catch rather
                // than reaching the parser.
                WebResponse response = request.GetResponse();
                using (StreamReader responseStream = new StreamReader(response.GetResponseStream()))
                {
                    string responseJson = responseStream.ReadToEnd();
                    miResponse = ClientUtils.JsonToObject<TalvaVoResponse<T>>(responseJson);
                    // true means a reply was read and parsed, not that the service succeeded.
                    // Callers check Status and Result themselves.
                    return true;
                }
            }
            catch (WebException we)
            {
                logger.Error("Http请求异常, Url = " + url, we);
                // Only the error response's headers are logged; its body is not read.
                if(we.Response != null && we.Response.Headers != null)
                {
                    logger.ErrorFormat("Respons信息为：{0}", we.Response.Headers.ToString());
                }
            }
            return false;
        }

        /// <summary>
        /// 尝试http post请求, 成功时返回true, TalvaVoResponse对象为输出数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <param name="miResponse"></param>
        /// <returns></returns>
        private bool TryRequest<T>(string url, string postData, out TalvaVoResponse<T> miResponse)
        {
            // Follows the same flow as the GET overload, but first writes postData into the
            // request body.
            miResponse = null;
            try
            {
                HttpWebRequest request = CreateRequest(url);
                request.Method = "post";
                logger.InfoFormat("Http头, headers为:{0} ", request.Headers);
                // The body is encoded as UTF-8, written fully, and its stream closed before
                // GetResponse sends the request.
                byte[] data = Encoding.UTF8.GetBytes(postData);
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                WebResponse response = request.GetResponse();
                using (StreamReader responseStream = new StreamReader(response.GetResponseStream()))
                {
                    string responseJson = responseStream.ReadToEnd();
                    miResponse = ClientUtils.JsonToObject<TalvaVoResponse<T>>(responseJson);
                    return true;
                }
            }
            catch (WebException we)
            {
                logger.Error("Http请求异常, Url = " + url, we);
                if (we.Response != null && we.Response.Headers != null)
                {
                    logger.ErrorFormat("Respons信息为：{0}", we.Response.Headers.ToString());
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the raw reply text instead of parsing it, for callers such as DeviceAwaken that
        /// search the JSON themselves. On failure the out value is the empty string, not null.
        /// </summary>
        private bool TryRequest(string url, string postData, out string  responseJsonData)
        {
            responseJsonData = "";
            try
            {
                HttpWebRequest request = CreateRequest(url);
                request.Method = "post";
                logger.InfoFormat("Http头, headers为:{0} ", request.Headers);
                byte[] data = Encoding.UTF8.GetBytes(postData);
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                WebResponse response = request.GetResponse();
                using (StreamReader responseStream = new StreamReader(response.GetResponseStream()))
                {
                    responseJsonData = responseStream.ReadToEnd();

                    return true;
                }
            }
            catch (WebException we)
            {
                logger.Error("Http请求异常, Url = " + url, we);
                if (we.Response != null && we.Response.Headers != null)
                {
                    logger.ErrorFormat("Respons信息为：{0}", we.Response.Headers.ToString());
                }
            }
            return false;
        }

        /// <summary>
        /// 尝试HTTP请求, 成功时返回true, TalvaVoResponse对象为输出数据
        /// </summary>
        /// <param name="url">请求的URL</param>
        /// <param name="miResponse">返回的TalvaVoResponse对象</param>
        /// <returns></returns>
        private bool TryRequest<T>(string url, out TalvaVoResponse<T> miResponse, int timeOut)
        {
            // Unlike the other overloads, this one catches every exception. The body is read to
            // its end, so a chunked reply or a short read loses nothing.
            miResponse = null;
            try
            {
                HttpWebRequest request = CreateRequest(url);

                WebResponse response = request.GetResponse();

                using (Stream responseStream = response.GetResponseStream())
                {
                    MemoryStream memory = new MemoryStream();
                    responseStream.CopyTo(memory);
                    Byte[] buffer = memory.ToArray();
   
                    string responseJson = Encoding.UTF8.GetString(buffer);
                    // Decodes the whole body as UTF-8, whatever charset the response declares.
                    miResponse = ClientUtils.JsonToObject<TalvaVoResponse<T>>(responseJson);
                    return true;
                }
            }
            catch (Exception ex)
            {
                logger.Error("Http请求异常, Url = " + url, ex);
            }
            return false;
        }


        /// <summary>
        /// 输出带code, message, status的错误日志日志
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="message"></param>
        /// <param name="miResponse"></param>
        private void PrintErrorLog<T>(string message, TalvaVoResponse<T> miResponse)
        {
            // Reads Code, Message and Status from miResponse, so it needs a parsed, non-null
            // response.
            logger.ErrorFormat(string.Format("{0}, code = {1}, message = {2}, status = {3}", message, miResponse.Code, miResponse.Message, miResponse.Status));
        }

        /// <summary>
        /// Writes the text's UTF-16 little-endian bytes as 8 binary digits each. For example, "A"
        /// becomes bytes 0x41 and 0x00 and is logged as "0100000100000000"; the StringBuilder is
        /// pre-sized to 8 characters per byte.
        /// </summary>
        private void WriteRespons(string responseJson)
        {
            byte[] arrBytes = Encoding.Unicode.GetBytes(responseJson);

            StringBuilder sb = new StringBuilder(arrBytes.Length * 8);

            foreach (byte b in arrBytes)
            {
                sb.Append(Convert.ToString(b, 2).PadLeft(8, '0'));
            }
            logger.InfoFormat("responseJson为:{0} ", sb.ToString());
        }

        #region IDataAccessor methods

        /// <summary>
        /// 初始化数据访问器
        /// </summary>
        /// <param name="userToken">用户token</param>
        /// <param name="recvTimeout">超时时间, 毫秒数</param>
        /// <returns>成功返回0, 失败返回非0, 内部通过LOG记录日志信息</returns>
        public int Initialize(string userToken, int recvTimeout)
        {
            logger.Info("初始化数据访问器成功");
            this.userToken = userToken;
            // authKey is the HTTP header name that CreateRequest adds to every request, paired
            // with authValue.
            authKey = "Authorization";
            authValue = InitAuthValue(this.userToken);
            this.recvTimeout = recvTimeout;
            this.recvTimeoutTmp = recvTimeout;

            // Always returns 0; neither the token nor the timeout is validated here.
            return 0;
        }


        /// <summary>
        /// 释放数据访问器, 释放数据访问器, 释放获取到的资源
        /// </summary>
        /// <returns>成功返回0, 失败返回非0, 内部通过LOG记录日志信息</returns>
        public int Release()
        {
            // Holds nothing to free and always returns 0.
            return 0;
        }

        /// <summary>
        /// Resolved against the process working directory when the instance is created, so a later
        /// change of current directory does not move it.
        /// </summary>
        private string logPath = Path.Combine(Environment.CurrentDirectory, "Log");
        public IEnumerable<IPCameraViewModel> GetAllDevices()
        {
            TalvaVoResponse<DeviceList> response = new TalvaVoResponse<DeviceList>();
            // Retry schedule: the first attempt uses 5000 ms, the one after a first failure 15000
            // ms, and the one after a second failure 20000 ms. With DeviceListRequestCount at 3,
            // the third attempt is the last, and any extra attempts would keep 20000.
            this.recvTimeout = 5000;
            bool result = false;
            int deviceListRequestCount = DeviceListRequestCount;
            for (int i = 0; i < deviceListRequestCount; i++)
            {
                logger.InfoFormat("第{0}次获取设备列表开始", i);
                if (TryRequest("https://api.camservice.example/service/desktop/device", out response))
                {
                    result = true;
                    logger.InfoFormat("第{0}次获取设备列表成功", i);
                    break;
                }
                else
                {
                    logger.InfoFormat("第{0}次获取设备列表失败，超时时间为：{1}/毫秒", i, this.recvTimeout);
                    if (i == 0)
                    {
                        this.recvTimeout = 15000;
                    }
                    else if (i == 1)
                    {
                        this.recvTimeout = 20000;
                    }
                }
            }
            // Restores the Initialize timeout whether or not an attempt succeeded, so later
            // requests do not keep the longer values.
            this.recvTimeout = this.recvTimeoutTmp;
            if (!result)
            {
                return null;
            }

            if (response.Status != "succeeded")
            {
                PrintErrorLog("获取设备列表失败", response);
                return null;
            }

            // An empty but non-null device list passes this check and yields an empty sequence,
            // whereas null returns null.
            if (response.Result.Devices == null)
            {
                PrintErrorLog("获取设备列表失败, DeviceList对象为空", response);
                return null;
            }

            List<IPCameraViewModel> cameras = new List<IPCameraViewModel>();
            foreach (Device device in response.Result.Devices)
            {
                // Each device becomes a camera under the "Root" parent with the fixed account
                // "admin". P2PID fills cszUID, and IsSetPincode is cast directly to
                // PinCodeStatusEnum, so its numeric values must match that enum's.
                cameras.Add(
                    new IPCameraViewModel()
                    {
                        ID = device.ID,
                        Name = device.Name,
                        Model = device.Model,
                        Account = "admin",
                        ParentID = "Root",
                        cszUID = device.P2PID,
                        PinCodeStatus = (PinCodeStatusEnum)device.IsSetPincode
                    });
            }

            return cameras;
        }

        /// <summary>
        /// 获取当前IP
        /// </summary>
        /// <returns>当前IP</returns>
        public string GetCurrentIP()
        {
            TalvaVoResponse<IPInfo> response = new TalvaVoResponse<IPInfo>();
            if (TryRequest("https://api.camservice.example/service/desktop/ip", out response) && response.Result != null)
                return response.Result.IP;

            // "" means the request failed or the reply held no result.
            return "";
        }

        /// <summary>
        /// 尝试http post请求, 成功时返回true, TalvaVoResponse对象为输出数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <param name="miResponse"></param>
        /// <returns></returns>
        public bool TryRequestDeviceStatus<T>(string url, string postData, out TalvaVoResponse<T> miResponse)
        {
            // Public variant of the POST helper that also catches non-Web exceptions and returns
            // false, so parse errors do not escape to the caller.
            miResponse = null;
            try
            {
                HttpWebRequest request = CreateRequest(url);
                request.Method = "post";
                // Overrides the recvTimeout set by CreateRequest with a fixed 15000 ms, for this
                // call only.
                request.Timeout = 15000;
                byte[] data = Encoding.UTF8.GetBytes(postData);
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                WebResponse response = request.GetResponse();
                using (StreamReader responseStream = new StreamReader(response.GetResponseStream()))
                {
                    string responseJson = responseStream.ReadToEnd();
                    miResponse = ClientUtils.JsonToObject<TalvaVoResponse<T>>(responseJson);
                    return true;
                }
            }
            catch (WebException we)
            {
                logger.Error("http获取版本信息异常, Url = " + url, we);
                if (we.Response != null && we.Response.Headers != null)
                {
                    logger.ErrorFormat("Respons信息为：{0}", we.Response.Headers.ToString());
                }
            }
            catch (Exception ex)
            {
                logger.Error("http获取设备状态异常, Url = " + url, ex);
            }
            return false;
        }

        public string UpLoadLog()
        {
            try
            {
                // Lists rotated log files in the Log folder. GetFiles throws if the folder is
                // missing; that lands in the catch and the method returns "".
                string[] logPaths = Directory.GetFiles(logPath, "RollingLog.log.*");
                foreach (string file in logPaths)
                {
                    string fileName = Path.GetFileName(file);
                    if (fileName == "RollingLog.log")
                        continue;

                    TalvaVoResponse<UrlInfo> response = new TalvaVoResponse<UrlInfo>();
                    // For each file, the service is asked for an upload URL. A failed request, or
                    // a reply without Result, moves on to the next file.
                    if (TryRequest("https://api.camservice.example/service/desktop/uploadlog", out response))
                    {
                        if (response.Result == null)
                        {
                            continue;
                        }
                        // Built through CreateRequest, so the upload carries the same
                        // Authorization header. It uses PUT and a longer 60000 ms timeout.
                        HttpWebRequest request = CreateRequest(response.Result.Url);
                        request.Timeout = 60000;
                        request.Method = "put";

                        string logFile = logPath + @"\" + fileName;

                        using (Stream stream = request.GetRequestStream())
                        {
                            // The file is read into a buffer sized to its full length and written
                            // to the request stream.
                            using (FileStream fs = new FileStream(logFile, FileMode.Open, FileAccess.Read))
                            {
                                byte[] binData = new byte[fs.Length];
                                while (fs.Read(binData, 0, binData.Length) != 0)
                                {
                                    stream.Write(binData, 0, (int)fs.Length);
                                }
                            }
                        }

                        HttpWebResponse httpResponse = (HttpWebResponse)request.GetResponse();
                        using (StreamReader sr = new StreamReader(httpResponse.GetResponseStream()))
                        {
                            // The local file is deleted only when the upload answers 200 OK.
                            if(httpResponse.StatusCode == HttpStatusCode.OK)
                            {
                                File.Delete(logFile);
                            }
                            // Returns after the first file that reaches the upload step, so one
                            // call uploads at most one file. The reply text becomes the return
                            // value.
                            return sr.ReadToEnd();
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                logger.ErrorFormat("上传日志失败，异常信息为:{0} ", ex);
            }
            // Returns "" when an exception occurred or when no file reached the upload step.
            return "";
        }

        /// <summary>
        /// 刷新token
        /// </summary>
        /// <returns>是否刷新token成功</returns>
        public bool RefreshToken()
        {
            TalvaVoResponse<UserTokenInfo> response = new TalvaVoResponse<UserTokenInfo>();
            // The refresh request is authorized with the current token.
            if (TryRequest("https://api.camservice.example/service/desktop/refreshtoken", out response))
            {
                if (response.Result == null || String.IsNullOrEmpty(response.Result.Token))
                {
                    logger.ErrorFormat("刷新token失败，token为空");
                    return false;
                }
                // Updating authValue makes every later CreateRequest send the new token. When the
                // reply has no token, the old one is kept.
                this.userToken = response.Result.Token;
                authValue = InitAuthValue(this.userToken);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取设备P2P UID
        /// </summary>
        /// <param name="deviceID">设备ID</param>
        /// <returns>设备P2P UID, 字符串</returns>
        public ConnectionPassword GetConnectionPassword(string deviceID, string pincode = null)
        {
            string url = "https://api.camservice.example/service/desktop/device/{id}/devicepass";
            // The device ID is placed both in the path and in the JSON body.
            url = url.Replace("{id}", deviceID);

            StringBuilder sb = new StringBuilder();
            // Example: deviceID "d1" without a pincode gives {"did":"d1","model":""}. With pincode
            // "1234" it gives {"did":"d1","model":"","pincode":"1234"}.
            sb.Append("{\"did\":\"" + deviceID + "\"" + ",\"model\":\"\"");

            if (String.IsNullOrEmpty(pincode))
            {
                sb.Append("}");
            }
            else
            {
                sb.Append(",\"pincode\":\"" + pincode + "\"}");
            }

            // The hand-built JSON is URL-encoded and sent as the single form field data.
            string jsonData = System.Web.HttpUtility.UrlEncode(sb.ToString(), Encoding.UTF8);
            string postData = "data=" + jsonData;
            //post键值对

            TalvaVoResponse<PasswordInfo> miResponse = new TalvaVoResponse<PasswordInfo>();
            if (!TryRequest(url, postData, out miResponse))
            {
                return null;
            }

            if (miResponse.Status != "succeeded")
            {
                PrintErrorLog("获取ConnectionPassword失败", miResponse);
                return null;
            }

            // A result whose Ret is Faild is returned before the P2PID check, so callers receive
            // that object and must read Ret. Any other result needs a non-empty P2PID, or the
            // method returns null.
            if (miResponse.Result != null && miResponse.Result.Result != null && miResponse.Result.Result.Ret == PasswordRequestStatus.Faild)
            {
                return miResponse.Result.Result;
            }

            if (miResponse.Result == null || miResponse.Result.Result == null || string.IsNullOrEmpty(miResponse.Result.Result.P2PID))
            {
                logger.WarnFormat("获取ConnectionPassword失败, password为空");
                return null;
            }

            return miResponse.Result.Result;
        }

        /// <summary>
        /// A request that fails altogether counts as online (true), and a non-succeeded status
        /// counts as offline. An empty result list counts as online, and only a first entry whose
        /// Status is "sleep" counts as offline.
        /// </summary>
        public bool IsDeviceOnLine(string deviceID)
        {
            // Unlike GetConnectionPassword, the did value is inserted without quotes, so the JSON
            // is only valid when deviceID is a bare number.
            string MethodStatus = "{\"method\":\"get_sysstatus\",\"did\":" + deviceID + ",\"params\":{}}";
            string url = "https://api.camservice.example/service/desktop/device/{id}/rpc";
            url = url.Replace("{id}", deviceID);
            string jsonData = System.Web.HttpUtility.UrlEncode(MethodStatus, Encoding.UTF8);
            string postData = "data=" + jsonData;
            //post键值对
            TalvaVoResponse<StatusResult> miResponse = new TalvaVoResponse<StatusResult>();
            if (!TryRequest(url, postData, out miResponse))
            {
                return true;
            }

            if (miResponse.Status != "succeeded")
            {
                PrintErrorLog("判断小白是否在线, deviceID:" + deviceID + "，异常信息为", miResponse);
                return false;
            }

            if (miResponse.Result.Result == null || miResponse.Result.Result.Length == 0)
            {
                //服务器异常会返回这个，也认为是在线状态
                return true;
            }
            // Only the first result entry is inspected.
            if (!string.IsNullOrEmpty(miResponse.Result.Result[0].Status) && (miResponse.Result.Result[0].Status == "sleep"))
            {
                return false;
            }

            return true;
        }

        public bool DeviceAwaken(string deviceID)
        {
            // Sends set_sysstatus with cmd "normal" through the raw-string POST helper.
            string MethodStatus = "{\"method\":\"set_sysstatus\",\"did\":" + deviceID + ",\"params\":{\"cmd\":\"normal\"}}";
            string url = "https://api.camservice.example/service/desktop/device/{id}/rpc";
            url = url.Replace("{id}", deviceID);
            string jsonData = System.Web.HttpUtility.UrlEncode(MethodStatus, Encoding.UTF8);
            string postData = "data=" + jsonData;
            string responseJson = "";
            if (!this.TryRequest(url, postData, out responseJson))
            {
                return false;
            }
            // Success means the reply text contains exactly result":["ok"]. Any other text,
            // including the same value with added whitespace, gives false.
            if (responseJson.IndexOf("result\":[\"ok\"]") != -1)
                return true;
            return false;
        }

        #endregion

        public IEnumerable<IPCameraViewModel> GetAllDevicesEx()
        {
            
            List<IPCameraViewModel> cameras = new List<IPCameraViewModel>();
            // Size of one native search record. The unmanaged buffer holds MAX_DEVICE_COUNT of
            // them, i.e. 5 times this size.
            int cameraLanSearchSize = Marshal.SizeOf(typeof(InteropConstants.st_LanSearchInfo2));
            IntPtr pSearchInfo = new IntPtr();
            pSearchInfo = Marshal.AllocHGlobal(cameraLanSearchSize * MAX_DEVICE_COUNT); //5台设备缓冲区
            InteropConstants.st_LanSearchInfo2 deviceBuffer;
            try
            {
                // ret is treated as the number of records filled. Zero or a negative value yields
                // an empty list.
                int ret = InteropConstants.Tutk_IOTC_Lan_Search2(pSearchInfo, MAX_DEVICE_COUNT, 5000);
                if (ret > 0)
                {
                    // Copies the first ret records into managed memory. Record idx is then decoded
                    // starting at byte offset idx times cameraLanSearchSize.
                    byte[] infoBuf = new byte[cameraLanSearchSize * ret];
                    Marshal.Copy(pSearchInfo, infoBuf, 0, infoBuf.Length);
                    for (int idx = 0; idx < ret; idx++)
                    {
                        deviceBuffer = (InteropConstants.st_LanSearchInfo2)JalmeBex.Utility.Misc.MiscUtility.BytesToStuct(infoBuf, cameraLanSearchSize * idx, typeof(InteropConstants.st_LanSearchInfo2));

                        cameras.Add(
                            new IPCameraViewModel()
                            {
                                ID = TrimEndSymbol(System.Text.Encoding.Default.GetString(deviceBuffer.UID)),
                                cszUID = TrimEndSymbol(System.Text.Encoding.Default.GetString(deviceBuffer.UID)),
                                Name = TrimEndSymbol(System.Text.Encoding.Default.GetString(deviceBuffer.DeviceName)),
                                IP = TrimEndSymbol(System.Text.Encoding.Default.GetString(deviceBuffer.IP)),
                                Port = deviceBuffer.port
                            });
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged, and the list built so far is still returned.
                logger.Error("获取设备列表异常", ex);
            }
            finally
            {
                // Freed in finally, so the unmanaged buffer is released even when the search or
                // the decoding throws.
                Marshal.FreeHGlobal(pSearchInfo);
            }
            return cameras;
        }

        /// <summary>
        /// Removes every NUL character, not only trailing ones: "AB\0\0" becomes "AB" and "A\0B"
        /// also becomes "AB".
        /// </summary>
        private string TrimEndSymbol(string str)
        {
            return str.Replace("\0", string.Empty);
        }

        /// <summary>
        /// Number of attempts GetAllDevices makes. Its timeout escalation only defines values for
        /// the first three.
        /// </summary>
        private int DeviceListRequestCount = 3;
    }

    /// <summary>
    /// The certificate policy that CreateRequest installs on ServicePointManager before each
    /// request.
    /// </summary>
    internal class ValidCertificatePolicy : ICertificatePolicy
    {
        public ValidCertificatePolicy()
        {
        }

        /// <summary>
        /// certProb 0 means no problem was reported. Any nonzero value rejects the certificate, so
        /// the HTTPS request fails.
        /// </summary>
        public bool CheckValidationResult(ServicePoint sPoint,
         System.Security.Cryptography.X509Certificates.X509Certificate cert, WebRequest wRequest, int certProb)
        {
            // 仅接受没有验证问题的证书
            return certProb == 0;
        }
    }
}
