/*
 * Static helpers for the client: cached loading of WPF bitmaps and embedded text resources,
 * reading embedded resources as GDI+ images, JSON conversion through Newtonsoft, reading the
 * configured client version, deleting a file and formatting a TimeSpan as text. The two CachePool
 * fields are shared by every caller, and the Try methods log failures through log4net and return
 * false.
 */
using log4net;
using Newtonsoft.Json;
using System;
using System.Drawing;
using System.IO;
using System.Net.Cache;
using System.Reflection;
using System.Windows.Media.Imaging;

namespace VideoClient.Utils
{
    public class ClientUtils
    {
        #region Priviate Fields

        private static ILog logger = LogManager.GetLogger("ClientUtils");
        /// <summary>
        /// Text of embedded resources, keyed by resource name, so a resource is read from the
        /// assembly only while it is absent from the pool.
        /// </summary>
        private static CachePool<string, string> embeddedResourceMap = new CachePool<string, string>(50);
        /// <summary>
        /// Decoded images keyed by URI.
        /// </summary>
        private static CachePool<string, BitmapImage> bitmapImageCache = new CachePool<string, BitmapImage>(300);

        #endregion Priviate Fields

        #region Public Methods

        /// <summary>
        /// 加载BitmapImage时的缓存，提高性能，节省内存和CPU资源
        /// </summary>
        public static bool TryCreateBitmapSource(string uri, out BitmapImage result, int width = 0, int height = 0)
        {
            // The lookup uses the URI alone, so width and height take effect only on the first
            // load of an address.
            if (!bitmapImageCache.TryGetValue(uri, out result))
            {
                result = new BitmapImage();
                result.BeginInit();
                // NoCacheNoStore keeps the download out of the system request cache.
                result.UriCachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
                // A zero size leaves that dimension undecoded; setting only one of the two keeps
                // the image's aspect ratio.
                if (height != 0)
                {
                    result.DecodePixelHeight = height;
                }
                if (width != 0)
                {
                    result.DecodePixelWidth = width;
                }
                // OnLoad decodes the whole image during EndInit, so nothing stays open on the
                // source afterwards.
                result.CacheOption = BitmapCacheOption.OnLoad;
                if (uri.StartsWith("http"))
                {
                    // A fresh GUID query makes every HTTP load a new address, so no intermediate
                    // cache serves an old copy; the key added to the pool below is this changed
                    // address.
                    uri = string.Format("{0}?ran={1}", uri, Guid.NewGuid());
                }
                try
                {
                    result.UriSource = new Uri(uri);
                    // IgnoreImageCache stops WPF from reusing an image it has already decoded for
                    // the same URI.
                    result.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                    result.EndInit();
                    bitmapImageCache.Add(uri, result);
                }
                catch (Exception ex)
                {
                    logger.Error("加载BitmapImage异常", ex);
                    // A bad URI or an undecodable image ends here, and result still references the
                    // unfinished BitmapImage, so callers must check the return value.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Loads an embedded resource as a GDI+ image; a missing resource name gives a null stream,
        /// which Image.FromStream rejects, so that case also ends in the catch with a null result.
        /// </summary>
        public static bool TryReadBitmap(string resourceName, out System.Drawing.Image result)
        {
            try
            {
                // 读取嵌入的资源
                // GDI+ reads the stream for as long as the image lives, so it stays open here.
                Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                result = Image.FromStream(resourceStream);

                return true;
            }
            catch (Exception ex)
            {
                logger.Error("get embeded resource failed, name = " + resourceName, ex);
                result = null;
                return false;
            }
        }

        /// <summary>
        /// 读取嵌入在程序的资源
        /// </summary>
        public static bool TryReadEmbeddedResource(string resourceName, out string result)
        {
            // Only a cache miss touches the assembly; a hit returns true with the cached text.
            if (!embeddedResourceMap.TryGetValue(resourceName, out result))
            {
                try
                {
                    // 读取嵌入的资源
                    using (Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
                    {
                        using (StreamReader reader = new StreamReader(resourceStream))
                        {
                            result = reader.ReadToEnd();
                            embeddedResourceMap.Add(resourceName, result);
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.Error("加载嵌入的资源异常, 资源名称 = " + resourceName, ex);
                    // A missing resource gives a null stream, which the StreamReader constructor
                    // rejects; nothing is cached in that case.
                    return false;
                }
            }

            return true;
        }

        public static T JsonToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// The output is indented JSON.
        /// </summary>
        public static string ObjectToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, Formatting.Indented);
        }

        public static Version GetClientVersion()
        {
            Version result = new Version("0.0.0.0");
            try
            {
                string strVersion = System.Configuration.ConfigurationManager.AppSettings["Version"].ToString();

                if (!string.IsNullOrEmpty(strVersion))
                {
                    result = Version.Parse(strVersion);
                }
            }
            catch
            {
                logger.Error("获取版本号失败。");
            }
            return result;
        }

        /// <summary>
        /// 删除摄像头中的图片
        /// </summary>
        public static bool DeleteCameraImage(string cameraImage)
        {
            if (File.Exists(cameraImage))
            {
                try
                {
                    File.Delete(cameraImage);
                }
                catch (Exception ex)
                {
                    logger.ErrorFormat("删除文件错误，错误信息为：{0}", ex);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Joins only the non-zero parts, with the units day, hour, minute, second and millisecond
        /// (天, 时, 分, 秒, 毫秒). For example, 1 hour, 0 minutes and 5.25 seconds gives "1时5秒250毫秒", and
        /// TimeSpan.Zero gives an empty string. In a negative span, every part keeps its minus
        /// sign.
        /// </summary>
        public static string GetTime(TimeSpan timeSpan)
        {
            string time = "";

            if (timeSpan.Days != 0)
            {
                time = time + timeSpan.Days + "天";
            }
            if (timeSpan.Hours != 0)
            {
                time = time + timeSpan.Hours + "时";
            }
            if (timeSpan.Minutes != 0)
            {
                time = time + timeSpan.Minutes + "分";
            }
            if (timeSpan.Seconds != 0)
            {
                time = time + timeSpan.Seconds + "秒";
            }
            if (timeSpan.Milliseconds != 0)
            {
                time = time + timeSpan.Milliseconds + "毫秒";
            }
            return time;
        }

        #endregion Public Methods
    }
}
