/*
 * Covers three client pieces with no camera involved: the device tree's parent and child
 * bookkeeping, the settings file's XML round trip, and the text for result codes. The tree test
 * works on the static TreeViewModel.Root, so it clears the tree before and after. The settings
 * test writes to a unique temp file and always deletes it.
 */
using System;
using System.IO;
using VideoClient.UserControls;
using VideoClient.Utils;
using VideoClient.ViewModels;
using Xunit;

namespace VideoClient.Tests
{
    public class ViewModelAndSettingTests
    {
        [Fact]
        public void TreeKeepsDevicesUnderTheirParentAndFindsOnlyCameras()
        {
            TreeViewModel tree = new TreeViewModel();
            // Root is static and outlives this tree, so it is cleared before use and again at the
            // end.
            tree.Clear();
            tree.AddChild(TreeViewModel.Root);
            // ParentID "Root" is what places the camera under Root, as the single-child check
            // below confirms.
            IPCameraViewModel camera = new IPCameraViewModel { ID = "cam1", Name = "门口", ParentID = "Root" };
            tree.AddChild(camera);

            Assert.Same(camera, Assert.Single(TreeViewModel.Root.Children));
            IPCameraViewModel found;
            Assert.True(tree.TryGetDeviceViewModel("cam1", out found));
            Assert.Same(camera, found);
            // Root is in the tree but is not a camera, so the lookup fails and sets found to null.
            Assert.False(tree.TryGetDeviceViewModel("Root", out found));
            Assert.Null(found);

            tree.RemoveChild("cam1");
            Assert.Empty(TreeViewModel.Root.Children);
            Assert.False(tree.TryGetDeviceViewModel("cam1", out found));
            tree.Clear();
        }

        [Fact]
        public void SettingFileRoundTripsAndABrokenFileThrows()
        {
            // A Guid-based name keeps parallel or repeated runs from sharing a file.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + "Setting.data");
            try
            {
                SetingModel saved = new SetingModel { LayoutMode = (int)LayoutModeEnum.Six };
                saved.ViewportListInfo.Add(new ViewportInfo { ViewportName = "viewport3", IsVisible = true, IsSelected = true, DeviceID = "cam1" });
                XmlHelp.XmlSerialize(path, saved);

                SetingModel loaded = (SetingModel)XmlHelp.XmlDeserialize(path, typeof(SetingModel));
                Assert.Equal(LayoutModeEnum.Six, (LayoutModeEnum)loaded.LayoutMode);
                ViewportInfo info = Assert.Single(loaded.ViewportListInfo);
                Assert.Equal("viewport3", info.ViewportName);
                Assert.True(info.IsVisible && info.IsSelected);
                Assert.Equal("cam1", info.DeviceID);

                // LoadSettingInfo falls back to the Quad layout only when reading throws.
                File.WriteAllText(path, "<SetingModel><LayoutMode>");
                Assert.ThrowsAny<Exception>(() => XmlHelp.XmlDeserialize(path, typeof(SetingModel)));
            }
            finally
            {
                // Runs even when an assert fails, so no temp file is left behind.
                File.Delete(path);
            }
        }

        [Fact]
        public void MessagesNameKnownCodesAndNumberTheRest()
        {
            Assert.Equal("用户名或密码错误", AppConstants.GetMessage(AppConstants.CODE_USER_OR_PAW_ERROR));
            Assert.Equal("帧数据解码失败", AppConstants.GetMessage(AppConstants.CODE_STREAM_DECODE_FAIL));
            // A code with no entry gets the generic error text with the number appended.
            Assert.Equal("操作发生错误，错误码为:" + AppConstants.CODE_OPEN_VIDEO_FAILED, AppConstants.GetMessage(AppConstants.CODE_OPEN_VIDEO_FAILED));
        }
    }
}
