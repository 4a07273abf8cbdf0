/*
 * Sends HTTP requests with a five-second timeout, reads the whole response body as UTF-8 JSON,
 * logs it as a bit string, and deserializes it into a TalvaVoResponse of the caller's type. Both
 * public methods take the same path through ReadToEnd, WriteRespons and ClientUtils.JsonToObject,
 * differing only in whether a POST body is written first. They return false with a null output
 * only for a WebException; other exceptions, such as a failed deserialization, reach the caller.
 */
using System;
using System.Linq;
using System.Text;
using log4net;
using VideoClient.DataAccess.QuabeTix;
using VideoClient.DataAccess.QuabeTix.DataModel;
using System.Net;
using System.IO;

namespace VideoClient.Utils
{
    public class HttpHelper
    {
        private static ILog logger = LogManager.GetLogger("TalvaVoDataAccessor");

        /// <summary>
        /// Issues a GET, the default method, and returns true once the body is deserialized; a
        /// timeout, connection failure or error status surfaces as a WebException and yields false.
        /// </summary>
        public static bool TryRequest<T>(string url, out TalvaVoResponse<T> miResponse)
        {
            miResponse = null;
            try
            {
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.Timeout = 5000;
                WebResponse response = request.GetResponse();

                using (Stream output = response.GetResponseStream())
                {
                    byte[] buffer = ReadToEnd(output);
                    string responseJson = System.Text.Encoding.UTF8.GetString(buffer);

                    //把获取 json回应字符串变成二进制后， 转化成bit， 这样避免警告
                    WriteRespons(responseJson);

                    miResponse = ClientUtils.JsonToObject<TalvaVoResponse<T>>(responseJson);
                    return true;
                }
            }
            catch (WebException exception)
            {
                logger.Error("http获取版本信息异常, Url = " + url, exception);
                // An error status still carries a response whose headers can be logged, while a
                // timeout or name-resolution failure carries none.
                if (exception.Response != null && exception.Response.Headers != null)
                {
                    logger.ErrorFormat("Respons信息为：{0}", exception.Response.Headers.ToString());
                }
            }
            return false;
        }

        public static bool TryRequestDeviceStatus<T>(string url, string postData, out TalvaVoResponse<T> miResponse)
        {
            miResponse = null;
            try
            {
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = "post";
                request.Timeout = 5000;

                // The body is UTF-8 encoded, then fully written and its stream closed before
                // GetResponse sends the request.
                byte[] data = Encoding.UTF8.GetBytes(postData);
                //请求  
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                //响应  
                WebResponse response = request.GetResponse();
                using (Stream output = response.GetResponseStream())
                {
                    byte[] buffer = ReadToEnd(output);
                    string responseJson = System.Text.Encoding.UTF8.GetString(buffer);

                    //把获取 json回应字符串变成二进制后， 转化成bit， 这样避免警告
                    WriteRespons(responseJson);

                    miResponse = ClientUtils.JsonToObject<TalvaVoResponse<T>>(responseJson);
                    return true;
                }
            }
            catch (WebException exception)
            {
                logger.Error("http获取版本信息异常, Url = " + url, exception);
                if (exception.Response != null && exception.Response.Headers != null)
                {
                    logger.ErrorFormat("Respons信息为：{0}", exception.Response.Headers.ToString());
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the rest of the stream into memory, so the body length need not be known in
        /// advance.
        /// </summary>
        private static byte[] ReadToEnd(Stream stream)
        {
            using (MemoryStream memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        private static void ReadFully(Stream stream, byte[] buffer)
        {
            int offset = 0;
            // Fills the buffer from the start, looping because a single Read may return fewer
            // bytes than asked; it stops early when Read returns zero, leaving the rest of the
            // buffer unchanged.
            while (offset < buffer.Length)
            {
                int read = stream.Read(buffer, offset, buffer.Length - offset);
                if (read <= 0)
                {
                    break;
                }
                offset += read;
            }
        }

        private static void WriteRespons(string responseJson)
        {
            // UTF-16 little-endian gives two bytes per character, each written as eight binary
            // digits, so the capacity matches the output exactly; for example "A" becomes bytes
            // 0x41 0x00 and the text 0100000100000000.
            byte[] buffer = Encoding.Unicode.GetBytes(responseJson);
            StringBuilder sb = new StringBuilder(buffer.Length * 8);
            foreach (byte d in buffer)
            {
                sb.Append(Convert.ToString(d, 2).PadLeft(8, '0'));
            }
            logger.InfoFormat("responseJson为:{0} ", sb.ToString());
        }

    }
}
