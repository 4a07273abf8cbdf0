/*
 * Drives IPCameraMgr the way the client does, against IOTCAPIs.dll, whose two extra test exports
 * register cameras and report the last IOCtrl each camera received. xUnit builds a new instance
 * per test, so each test gets a freshly initialized manager, and Dispose closes whatever it
 * opened. Registered cameras persist in the native library across tests, so AddCamera always makes
 * a new UID, and the static Added map mirrors them for the search test. Results that reach only
 * the log are read from a static MemoryAppender on the root logger, which tests clear before
 * checking.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using log4net.Appender;
using log4net.Config;
using VideoClient.DataAccess.QuabeTix;
using VideoClient.IPCameraManager;
using VideoClient.IPCameraManager.CommandParameters;
using VideoClient.IPCameraManager.Enumeration;
using VideoClient.IPCameraManager.IPCameraChannel;
using VideoClient.UserControls.Viewport;
using VideoClient.Utility;
using VideoClient.ViewModels;
using Xunit;
using static VideoClient.Interop.InteropConstants;

namespace VideoClient.Tests
{
    /// <summary>
    /// The camera jobs through IPCameraMgr as AppContext and TestWindow use it, against the SDK stand-in (stubs/tutk).
    /// </summary>
    public class CameraChannelTests : IDisposable
    {
        private const string Password = "admin123";
        /// <summary>
        /// AssertFrames steps through recorded files in these sizes, so a recording must consist of
        /// 8000-byte video or 160-byte audio frames.
        /// </summary>
        private const int VideoFrameSize = 8000, AudioFrameSize = 160;   // the stand-in camera's frames
        /// <summary>
        /// The code every manager call in the last refusal test must return for a closed or unknown
        /// device.
        /// </summary>
        private const int Dismatch = (int)TutkConstants.ErrorCode_IPCam.ERROR_IPCAM_DID_DISMATCH;
        private static readonly MemoryAppender Log = new MemoryAppender();
        /// <summary>UID -> "name|ip|port" of every camera added: the stand-in keeps them for the whole run.</summary>
        private static readonly Dictionary<string, string> Added = new Dictionary<string, string>();

        private readonly IPCameraMgr mgr = new IPCameraMgr();
        /// <summary>
        /// Holds only UIDs whose Open returned 0, so Dispose touches only channels this test
        /// opened.
        /// </summary>
        private readonly List<string> opened = new List<string>();

        static CameraChannelTests()
        {
            // Attaching the appender to the root logger makes every logger the manager uses write
            // into Log for the whole class.
            BasicConfigurator.Configure(Log);
        }

        public CameraChannelTests()
        {
            // Every other manager call in these tests assumes Initialize succeeded first.
            Assert.Equal(0, mgr.Initialize(null));
        }

        public void Dispose()
        {
            // as AppContext.ReleaseMediaChannel: the streams close before the channel
            foreach (string id in opened)
            {
                // Return codes are ignored, so closing a stream that was never opened, or one on a
                // channel the test already closed, cannot fail the teardown.
                mgr.CloseVideo(id);
                mgr.CloseAudio(id);
            }
            mgr.Release();
        }

        private static string AddCamera()
        {
            // Takes the first 20 hex digits of a new Guid in upper case, so each call registers a
            // UID no earlier test used.
            string uid = Guid.NewGuid().ToString("N").Substring(0, 20).ToUpperInvariant();
            string name = "Camera " + Added.Count, ip = "127.0.0." + (100 + Added.Count);
            ushort port = (ushort)(32100 + Added.Count);
            StandIn.tutk_add_device(uid, name, ip, port, Password);
            Added[uid] = name + "|" + ip + "|" + port;
            return uid;
        }

        /// <summary>AppContext.OpenIPCameraChannelIfClosed with AppConfig's values (a shorter keep-alive).</summary>
        private int Open(string uid, string password = Password)
        {
            // These are AppConfig's channel values, which StartResourceTests checks, except
            // KeepAliveInterval, which is 50 here against the config's 1000.
            int code = mgr.OpenIPCameraChannel(new IPCameraChannelConfigTutk(uid)
            {
                AudioBufferSize = 1024, VideoBufferSize = 512000, ConnectTimeout = 20000, RecvBufferSize = 2048,
                ReceiveTimeout = 3000, KeepAliveInterval = 50, cszUID = uid, Account = "admin", Password = password
            });
            // A failed open is not recorded, so teardown never closes it.
            if (code == 0)
            {
                opened.Add(uid);
            }
            return code;
        }

        private string OpenCamera()
        {
            string id = AddCamera();
            Assert.Equal(0, Open(id));
            return id;
        }

        /// <summary>Opens video into a pane's filler, as TestWindow does; the event is set when the filler loads.</summary>
        private ManualResetEventSlim OpenVideo(string id)
        {
            ManualResetEventSlim loaded = new ManualResetEventSlim();
            VideoFiller filler = new VideoFiller();
            // The filler's Loaded event fires only once decoded frames arrive, so waiting on it
            // shows that the stream really runs.
            filler.Loaded += sender => loaded.Set();
            Assert.Equal(0, mgr.OpenVideo(new OpenVideoParameter { DeviceID = id, AVFrameHandler = filler }));
            return loaded;
        }

        private void OpenAudio(string id)
        {
            Assert.Equal(0, mgr.OpenAudio(new OpenAudioParameter { DeviceID = id }));
        }

        /// <summary>The bytes of the last IOCtrl the camera received, which must be of this type.</summary>
        private static byte[] LastIOCtrl(string uid, Enum type)
        {
            // The payload is copied into a 1024-byte buffer. A negative size fails the test, and
            // only the first size bytes are returned. Convert.ToUInt32 lets the expected type come
            // from either the MSGTYPE or the MI enum.
            uint received;
            byte[] data = new byte[1024];
            int size = StandIn.tutk_last_ioctrl(uid, out received, data, data.Length);
            Assert.True(size >= 0);
            Assert.Equal(Convert.ToUInt32(type), received);
            return data.Take(size).ToArray();
        }

        /// <summary>
        /// Records until this many of the two new files in the working directory hold data; returns their bytes
        /// (after StopRecord) and deletes them.
        /// </summary>
        private byte[][] Record(string id, int filled)
        {
            // Recordings are the files in the working directory whose whole name parses as a Guid.
            // Taking a snapshot before StartRecord lets Except keep only the new ones.
            Func<string[]> recordings = () => Directory.GetFiles(Environment.CurrentDirectory)
                .Where(f => Guid.TryParse(Path.GetFileName(f), out _)).ToArray();
            string[] before = recordings();
            Assert.Equal(0, mgr.StartRecord(new StartRecordParameter { DeviceID = id }));
            // The list is taken right after StartRecord returns, so both files must exist by then.
            // Files created later are not watched.
            string[] files = recordings().Except(before).ToArray();
            // Polls for up to 5 seconds until the given number of files have a length above zero.
            bool done = SpinWait.SpinUntil(() => files.Count(f => new FileInfo(f).Length > 0) >= filled, 5000);
            // StopRecord comes before reading so the files are complete. They are deleted before
            // the asserts, so a failing assert leaves no recordings behind.
            Assert.Equal(0, mgr.StopRecord(id));
            byte[][] data = files.Select(File.ReadAllBytes).ToArray();
            Array.ForEach(files, File.Delete);
            Assert.True(done);
            Assert.Equal(2, data.Length);
            return data;
        }

        /// <summary>Whole frames of the camera's stream, in order: each starts with its index, then one letter.</summary>
        private static void AssertFrames(byte[] data, int frameSize, char fill)
        {
            // Recording may start mid-stream, so the first frame's index can be anything; each
            // later frame must count up from it. For example, with 160-byte audio frames, offset
            // 320 must hold first + 2. A trailing partial frame is skipped by the loop condition.
            Assert.True(data.Length >= frameSize);
            uint first = BitConverter.ToUInt32(data, 0);
            for (int i = 0; i + frameSize <= data.Length; i += frameSize)
            {
                Assert.Equal(first + (uint)(i / frameSize), BitConverter.ToUInt32(data, i));
                // After the 4-byte index, the rest of the frame must be the fill letter only.
                Assert.True(data.Skip(i + 4).Take(frameSize - 4).All(b => b == fill));
            }
        }

        private static bool Logged(string text)
        {
            // Looks at every event since the last Log.Clear, so a test clears first to ignore
            // earlier tests' messages.
            return Log.GetEvents().Any(e => e.RenderedMessage.Contains(text));
        }

        [Fact]
        public void OpenChannelConnectsAKnownCameraAndFailsOnAnUnknownUidOrAWrongPassword()
        {
            string id = OpenCamera();
            Assert.Equal(IPCameraChannelStatusEnum.Opened, mgr.TestChannelStatus(id));

            Log.Clear();
            string unknown = "NOSUCHUID00000000000", other = AddCamera();
            // The manager returns only -1 for both failures, so the log is the only way to tell
            // the two causes apart.
            Assert.Equal(-1, Open(unknown));
            Assert.Equal(-1, Open(other, "wrong"));
            // A failed open must leave no half-open channel behind.
            Assert.Equal(IPCameraChannelStatusEnum.Closed, mgr.TestChannelStatus(unknown));
            Assert.Equal(IPCameraChannelStatusEnum.Closed, mgr.TestChannelStatus(other));
            // the SDK's codes (IOTC_ER_UNLICENSE, AV_ER_WRONG_VIEWACCorPWD) reach only the log
            Assert.True(Logged("IOTCCode = " + AppConstants.CODE_ER_UNLICENSE));
            Assert.True(Logged("AVCode = " + AppConstants.CODE_USER_OR_PAW_ERROR));
        }

        [Fact]
        public void OpenVideoStartsTheStreamAndItsFramesReachTheFiller()
        {
            string id = OpenCamera();
            ManualResetEventSlim loaded = OpenVideo(id);
            Assert.Equal(8, LastIOCtrl(id, ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_START).Length);
            Assert.True(loaded.Wait(5000));
        }

        [Fact]
        public void CloseVideoStopsTheStreamSoNoVideoFrameFollows()
        {
            string id = OpenCamera();
            // Waiting for Loaded makes sure video is really flowing before it is closed, so an
            // empty video file means the stop took effect.
            Assert.True(OpenVideo(id).Wait(5000));
            OpenAudio(id);

            Assert.Equal(0, mgr.CloseVideo(id));
            // If anything else had been sent after the stop, the type check here would fail.
            LastIOCtrl(id, ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_STOP);
            // recording while the sound goes on: the audio file fills, the video file stays empty
            byte[][] files = Record(id, 1);
            // Record waits for just one file to fill. Exactly one file must then be empty, and the
            // full one must be audio frames.
            Assert.Single(files, f => f.Length == 0);
            AssertFrames(files.Single(f => f.Length > 0), AudioFrameSize, 'A');
        }

        [Fact]
        public void OpenAndCloseAudioStartAndStopTheSound()
        {
            string id = OpenCamera();
            OpenAudio(id);
            LastIOCtrl(id, ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_AUDIOSTART);
            Assert.Equal(0, mgr.CloseAudio(id));
            LastIOCtrl(id, ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_AUDIOSTOP);

            // recording with video on: the video file fills, the audio file stays empty
            OpenVideo(id);
            byte[][] files = Record(id, 1);
            Assert.Single(files, f => f.Length == 0);
            AssertFrames(files.Single(f => f.Length > 0), VideoFrameSize, 'V');
        }

        [Fact]
        public void PanSendsTheSdkDirectionZoomItsCentreAndAnUnmappedDirectionNothing()
        {
            string id = OpenCamera();
            // AVIOCTRL_PTZ_UP 1, DOWN 2, LEFT 3, RIGHT 6; byte 1 marks the long pans
            PanDirectionEnum[] directions = { PanDirectionEnum.Up, PanDirectionEnum.Down, PanDirectionEnum.Left,
                PanDirectionEnum.Right, PanDirectionEnum.LongUp, PanDirectionEnum.LongDown, PanDirectionEnum.LongLeft,
                PanDirectionEnum.LongRight };
            byte[] codes = { 1, 2, 3, 6 };
            // i % 4 picks the direction code and i / 4 is 0 for the four short pans and 1 for the
            // long ones. For example, i = 5 (LongDown) expects {2, 1, 0, 0, 0, 0, 0, 0}.
            for (int i = 0; i < directions.Length; i++)
            {
                Assert.Equal(0, mgr.PTZControl(new PTZControlParameter { DeviceID = id, Type = PTZTypeEnum.Pan, Direction = directions[i] }));
                Assert.Equal(new byte[] { codes[i % 4], (byte)(i / 4), 0, 0, 0, 0, 0, 0 },
                    LastIOCtrl(id, ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_PTZ_COMMAND));
            }

            // The payload is three little-endian ints: first 2, then the centre x of 250 and y of
            // 50.
            Assert.Equal(0, mgr.PTZControl(new PTZControlParameter { DeviceID = id, Type = PTZTypeEnum.Zoom, ZoomCenterX = 250, ZoomCenterY = 50 }));
            Assert.Equal(new byte[] { 2, 0, 0, 0, 250, 0, 0, 0, 50, 0, 0, 0 },
                LastIOCtrl(id, ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_ZOOMINSTART));

            // An unmapped direction returns ParamIllegal.
            Assert.Equal((int)ConstantCodeEnum.ParamIllegal,
                mgr.PTZControl(new PTZControlParameter { DeviceID = id, Type = PTZTypeEnum.Pan, Direction = (PanDirectionEnum)99 }));
            // The last IOCtrl is still the zoom command, which shows the rejected pan sent
            // nothing.
            LastIOCtrl(id, ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_ZOOMINSTART);
        }

        [Fact]
        public void SwitchQualitySendsTheSdkQualityLevel()
        {
            string id = OpenCamera();
            Assert.Equal(0, mgr.SwitchVideoQuality(id, VideoQualityEnum.HD));
            // channel 0, then AVIOCTRL_QUALITY_MAX
            Assert.Equal(new byte[] { 0, 0, 0, 0, 1, 0, 0, 0 }, LastIOCtrl(id, ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_SETSTREAMCTRL_REQ));
            Assert.Equal(0, mgr.SwitchVideoQuality(id, VideoQualityEnum.Smooth));
            // AVIOCTRL_QUALITY_LOW, the level picked for Smooth
            Assert.Equal(new byte[] { 0, 0, 0, 0, 4, 0, 0, 0 }, LastIOCtrl(id, ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_SETSTREAMCTRL_REQ));
        }

        [Fact]
        public void VoiceCallOpensTheSpeakerChannelsIsKeptAliveAndHangsUp()
        {
            string id = OpenCamera();
            Log.Clear();
            Assert.Equal(0, mgr.StartVoiceCall(id));
            byte[] speaker = LastIOCtrl(id, ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_SPEAKERSTART);
            // The speaker command carries two channel numbers, at bytes 0 and 4. They must be
            // nonzero and different from each other.
            uint audioChannel = BitConverter.ToUInt32(speaker, 0), keepAliveChannel = BitConverter.ToUInt32(speaker, 4);
            Assert.True(audioChannel > 0 && keepAliveChannel > 0 && audioChannel != keepAliveChannel);
            // Starting a call that is already running still returns 0 and sends the speaker
            // command again.
            Assert.Equal(0, mgr.StartVoiceCall(id));
            LastIOCtrl(id, ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_SPEAKERSTART);
            // the keep-alive's answer carries the call's session and phone, and the camera is calling
            Assert.True(SpinWait.SpinUntil(() => Logged("speakStatus = " + (int)CallingStatusEnum.Calling), 5000));

            Assert.Equal(0, mgr.StopVoiceCall(id));
            // The hang-up type comes from the ENUM_AVIOCTRL_MI enum and carries two nonzero 4-byte
            // values.
            byte[] hangUp = LastIOCtrl(id, ENUM_AVIOCTRL_MI.IOTYPE_USER_IPCAM_IMI_A2D_VOICECALL_HUNG_UP);
            Assert.True(hangUp.Length == 8 && BitConverter.ToUInt32(hangUp, 0) > 0 && BitConverter.ToUInt32(hangUp, 4) > 0);
        }

        [Fact]
        public void AVoiceCallStartsAgainOnAChannelClosedDuringACallAndReopened()
        {
            string id = OpenCamera();
            Assert.Equal(0, mgr.StartVoiceCall(id));
            // Closing the channel mid-call must not leave call state that blocks the call after
            // reopening.
            Assert.Equal(0, mgr.CloseIPCameraChannel(id));
            Assert.Equal(0, Open(id));
            Assert.Equal(0, mgr.StartVoiceCall(id));
            LastIOCtrl(id, ENUM_AVIOCTRL_MSGTYPE.IOTYPE_USER_IPCAM_SPEAKERSTART);
            Assert.Equal(0, mgr.StopVoiceCall(id));
        }

        [Fact]
        public void FailedOpensReleaseTheirSessionsSoTheCameraStillOpens()
        {
            string id = AddCamera();
            // more wrong-password attempts than the stand-in has sessions (16)
            for (int i = 0; i < 20; i++)
            {
                // If a failed open kept its session, the later attempts and the final Open would
                // run out of sessions.
                Assert.Equal(-1, Open(id, "wrong"));
            }
            Assert.Equal(0, Open(id));
        }

        [Fact]
        public void RecordingWritesTheVideoAndAudioFramesToTwoFiles()
        {
            string id = OpenCamera();
            Assert.True(OpenVideo(id).Wait(5000));
            OpenAudio(id);

            // Byte 4 is the first fill byte of each file's first frame. 'V' (0x56) sorts above 'A'
            // (0x41), so descending order puts the video file first.
            byte[][] files = Record(id, 2).OrderByDescending(f => f[4]).ToArray();
            AssertFrames(files[0], VideoFrameSize, 'V');
            AssertFrames(files[1], AudioFrameSize, 'A');
        }

        [Fact]
        public void ClosedAndUnknownDevicesAreRefusedWithTheMismatchCode()
        {
            string id = OpenCamera();
            Assert.Equal(0, mgr.CloseIPCameraChannel(id));
            Assert.Equal(IPCameraChannelStatusEnum.Closed, mgr.TestChannelStatus(id));

            Func<string, int>[] calls =
            {
                d => mgr.CloseIPCameraChannel(d), d => mgr.OpenVideo(new OpenVideoParameter { DeviceID = d }),
                d => mgr.CloseVideo(d), d => mgr.OpenAudio(new OpenAudioParameter { DeviceID = d }), d => mgr.CloseAudio(d),
                d => mgr.StartRecord(new StartRecordParameter { DeviceID = d }), d => mgr.StopRecord(d),
                d => mgr.SwitchVideoQuality(d, VideoQualityEnum.HD), d => mgr.StartVoiceCall(d), d => mgr.StopVoiceCall(d),
                d => mgr.PTZControl(new PTZControlParameter { DeviceID = d, Type = PTZTypeEnum.Zoom })
            };
            // The channel just closed and a device never opened must both be refused, for all
            // eleven calls.
            foreach (string device in new[] { id, "NOSUCHDEVICE" })
            {
                Assert.All(calls, call => Assert.Equal(Dismatch, call(device)));
            }
            // Shows that the refused calls left the closed camera able to reopen.
            Assert.Equal(0, Open(id));
        }

        [Fact]
        public void LanSearchReturnsAtMostFiveKnownCamerasTrimmed()
        {
            // Earlier tests may have registered more cameras, so at least six exist and the search
            // must still stop at five.
            for (int i = 0; i < 6; i++)
            {
                AddCamera();
            }
            List<IPCameraViewModel> found = new TalvaVoDataAccessor().GetAllDevicesEx().ToList();

            Assert.Equal(5, found.Count);
            foreach (IPCameraViewModel camera in found)
            {
                Assert.Equal(camera.ID, camera.cszUID);
                // Whichever five come back, each must carry exactly the name, IP and port
                // AddCamera registered for its UID.
                Assert.Equal(Added[camera.ID], camera.Name + "|" + camera.IP + "|" + camera.Port);
            }
            // a found camera opens through the UID the search copied into cszUID, as AppContext's config reads it
            Assert.Equal(0, Open(found[0].cszUID));
        }
    }

    /// <summary>The SDK stand-in's test-only calls (stubs/tutk/tutk.c).</summary>
    internal static class StandIn
    {
        /// <summary>
        /// DllImport marshals these strings as ANSI by default, and the cdecl convention is stated
        /// explicitly.
        /// </summary>
        [DllImport("IOTCAPIs.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void tutk_add_device(string uid, string name, string ip, ushort port, string password);

        [DllImport("IOTCAPIs.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int tutk_last_ioctrl(string uid, out uint type, byte[] data, int max);
    }
}
