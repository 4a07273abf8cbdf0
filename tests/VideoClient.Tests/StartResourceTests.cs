/*
 * Reads the configs, images and log setup that the client loads at start directly out of the built
 * VideoClient assembly. XML configs are manifest resources parsed with XmlHelper.Parse. Images and
 * the loading animation sit inside the WPF resource blob and are reached by turning pack URIs into
 * keys. Each test fails if a resource is missing or a value differs from what the channel code is
 * run with.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using JalmeBex.Utility.Misc;
using log4net;
using log4net.Config;
using log4net.Repository;
using VideoClient.Configs;
using VideoClient.UserControls.FrameAnimation;
using Xunit;

namespace VideoClient.Tests
{
    /// <summary>
    /// The configs and images the start reads, taken from the built assembly as the program takes them.
    /// </summary>
    public class StartResourceTests
    {
        private static readonly Assembly ClientAssembly = typeof(AppConfig).Assembly;

        private static T ParseEmbedded<T>(string resourceName)
        {
            // GetManifestResourceStream gives null for an unknown name, and StreamReader then
            // throws, so a missing resource fails the test here.
            using (StreamReader reader = new StreamReader(ClientAssembly.GetManifestResourceStream(resourceName)))
            {
                return XmlHelper.Parse<T>(reader.ReadToEnd());
            }
        }

        /// <summary>
        /// A copy of the WPF resource behind a pack URI, or null: the build stores it in VideoClient.g.resources
        /// under the lower-case path after "component/".
        /// </summary>
        private static MemoryStream WpfResource(string packUri)
        {
            string key = packUri.Substring(packUri.IndexOf("component/") + "component/".Length).ToLowerInvariant();
            using (ResourceSet resources = new ResourceSet(ClientAssembly.GetManifestResourceStream("VideoClient.g.resources")))
            {
                // GetObject gives null for an unknown key, and "as" also turns a non-stream entry
                // into null.
                Stream stream = resources.GetObject(key) as Stream;
                if (stream == null)
                {
                    return null;
                }
                // The copy lives in memory, so the caller's stream does not depend on the resource
                // set the using disposes. Position is reset so readers start at byte 0.
                MemoryStream copy = new MemoryStream();
                stream.CopyTo(copy);
                copy.Position = 0;
                return copy;
            }
        }

        [Fact]
        public void AppConfigHasTheWorkingChannelValues()
        {
            AppConfig config = ParseEmbedded<AppConfig>(AppConstants.EMBEDDED_RESOURCE_NAME_APP_CONFIG);

            Assert.False(string.IsNullOrEmpty(config.MainFormTitle));
            // These match the buffer sizes and timeouts CameraChannelTests opens channels with.
            // Only the keep-alive differs, being 1000 here.
            Assert.Equal(512000, config.VideoBufferSize);
            Assert.Equal(1024, config.AudioBufferSize);
            Assert.Equal(2048, config.ReceiveBufferSize);
            Assert.Equal(3000, config.ReceiveTimeout);
            Assert.Equal(20000, config.ConnectTimeout);
            Assert.Equal(1000, config.KeepAliveInterval);
            Assert.Equal(0, config.VideoScale);
        }

        [Fact]
        public void MenuAndWelcomePageConfigsHaveTheirItems()
        {
            MainMenuConfig menu = ParseEmbedded<MainMenuConfig>(AppConstants.EMBEDDED_RESOURCE_NAME_MAINMENU_CONFIG);
            // The menu config must list the live-preview item by its exact text.
            Assert.Contains("实时预览", menu.MenuItems);

            ProductIntroduction product = ParseEmbedded<ProductIntroduction>(AppConstants.EMBEDDED_RESOURCE_NAME_PRODUCTINTRODUCTION);
            Assert.NotEmpty(product.Introductions);
            Assert.All(product.Introductions, item =>
            {
                Assert.False(string.IsNullOrEmpty(item.Title));
                Assert.False(string.IsNullOrEmpty(item.Content));
                // Every introduction needs a title, some content and an image that resolves inside
                // the assembly.
                Assert.NotNull(WpfResource(item.ImageUri));
            });
        }

        [Fact]
        public void PackUriImagesAndLoadingFramesAreBuiltIn()
        {
            FrameAnimationCfg animation;
            // If the animation URI does not resolve, WpfResource returns null and this
            // StreamReader throws, failing the test.
            using (StreamReader reader = new StreamReader(WpfResource(AppConstants.LoadingFrameAnimationUri)))
            {
                animation = XmlHelper.Parse<FrameAnimationCfg>(reader.ReadToEnd());
            }
            Assert.NotEmpty(animation.FrameList);
            Assert.All(animation.FrameList, frame =>
            {
                Assert.NotNull(WpfResource(frame.ImageUri));
                // Assert.InRange is inclusive, so stretch modes 0 to 3 all pass.
                Assert.InRange(frame.StretchMode, 0, 3);
            });

            Assert.NotNull(WpfResource(AppConstants.DefaultCameraImageUri));
            Assert.NotNull(WpfResource("pack://application:,,,/VideoClient;component/Images/Main/OpenAudio.png"));
            Assert.NotNull(WpfResource("pack://application:,,,/VideoClient;component/Images/Main/CloseAudio.png"));
            // AppContext.CameraDefaultImage: the copy beside the executable
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CameraImages", "default.jpg")));
        }

        [Fact]
        public void Log4netConfigWritesTheRollingLog()
        {
            // A private repository with a random name keeps this config from replacing the root
            // setup other tests log into.
            ILoggerRepository repository = LogManager.CreateRepository(Guid.NewGuid().ToString());
            using (Stream stream = ClientAssembly.GetManifestResourceStream(AppConstants.EMBEDDED_RESOURCE_LOG4NET))
            {
                XmlConfigurator.Configure(repository, stream);
            }
            // The Guid makes the line unique to this run, since the log file may already hold
            // lines from earlier runs.
            string message = "StartResourceTests " + Guid.NewGuid();

            LogManager.GetLogger(repository.Name, "StartResourceTests").Info(message);
            // Shutdown closes the appenders so the line is on disk before the file is read.
            repository.Shutdown();

            string logFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", "RollingLog.log");
            Assert.Contains(message, File.ReadAllText(logFile));
        }
    }
}
