/*
 * Reports host and process figures. It reads this process's CPU share from a performance counter
 * and its private memory from the process. WMI queries supply the CPU model and physical memory,
 * and the OS version is read and sorted into coarse Windows classes. Init must run before CpuLoad,
 * because it creates the shared counter and takes the first sample that later readings are
 * measured against. If creating or reading the counter throws, the error is logged and RunCmd runs
 * lodctr /r through cmd.exe to rebuild the counter settings.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Text;
using log4net;

namespace VideoClient.Utils
{
    /// <summary>
    /// 主机性能信息
    /// </summary>
    public class PCInfo
    {
         private static ILog logger = LogManager.GetLogger("TalvaVoDataAccessor");
         /// <summary>
         /// Created by Init; it stays null until Init succeeds.
         /// </summary>
         private static PerformanceCounter pcCpuLoad;
        /// <summary>
        /// CPU占用率
        /// </summary>
        public static  float CpuLoad
        {
            get
            {
                try
                {
                    // The per-process % Processor Time adds up time across all cores and can
                    // exceed 100. Dividing by the core count scales it to a share of the whole
                    // machine: a reading of 200 on 8 cores gives 25.
                    return pcCpuLoad.NextValue() / Environment.ProcessorCount;
                }
                catch(Exception e)
                {
                    logger.ErrorFormat("PCINFO初始化异常，异常信息为：{0}",e);
                    // After a failure, this read returns 0 instead of throwing. The counter is not
                    // recreated here, so a null counter fails again on every read.
                    RunCmd();
                }
                return 0;

            }
        }

        /// <summary>
        /// 内存占用进程值
        /// </summary>
        public static float MemorySizeLoad
        {
            get
            {

                // The long divisions truncate to whole megabytes before the conversion to float:
                // 160,000,000 bytes gives 156,250 KB and then 152 MB.
                return Process.GetCurrentProcess().PrivateMemorySize64/1024/1024;
            }
        }

        /// <summary>
        /// 通过运行 lodctr 命令将注册表配置同步入资源计数器
        /// </summary>
        private static bool RunCmd()
        {
            string cmd = "lodctr /r";

            bool bret = false;
            try
            {
                using (Process p = new Process())
                {
                    p.StartInfo.FileName = "cmd.exe";
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.RedirectStandardInput = true;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.StartInfo.RedirectStandardError = true;
                    p.StartInfo.CreateNoWindow = true;
                    p.Start();

                    string command;
                    // The command goes to cmd.exe on standard input, followed by &exit so the
                    // shell quits once lodctr finishes. Without it, WaitForExit would keep waiting
                    // on an idle shell.
                    command = string.Format("{0} {1}", cmd, "&exit");
                    p.StandardInput.WriteLine(command);
                    p.StandardInput.AutoFlush = true;

                    p.WaitForExit();

                    // Success here only means the shell started and exited. Neither lodctr's exit
                    // code nor its output is checked.
                    bret = true;

                }
            }
            catch (Exception e)
            {
                bret = false;
                logger.ErrorFormat("PCINFO--使用命令(lodctr /r)去修正注册表失败，异常信息为：{0}",e);
            }
            if (bret)
                logger.InfoFormat(AppConstants.SYSTEMLOG+"PCINFO--使用命令(lodctr /r)去修正注册表成功。");
            return bret;
        }
        /// <summary>
        /// 获取CPU信息
        /// </summary>
        /// <returns></returns>
        public static string GetCpuInfo()
        {

            using ManagementObjectSearcher searcherCPU = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_Processor");
            using ManagementObjectCollection cpus = searcherCPU.Get();

            // Returns on the first processor whose properties read without throwing, and a
            // processor that throws is skipped. The fallback string comes back only if every
            // processor fails or none are listed.
            foreach (ManagementObject ob in cpus)
            {
                try
                {
                    //获取主频
                    return ob.GetPropertyValue("Name").ToString()
                        + "," + ob.GetPropertyValue("CurrentClockSpeed").ToString() + " Mhz"
                        + "," + Environment.ProcessorCount.ToString() + " 个处理器";
                }
                catch { }
            }

            return "未知";
        }

        /// <summary>
        /// 获取操作系统信息
        /// </summary>
        /// <returns></returns>
        public static string OSInfo()
        {
            // Returns the runtime's OS description, which includes the platform and version
            // numbers.
            return Environment.OSVersion.ToString();
            
        }
        /// <summary>
        /// 获取操作系统类型
        /// </summary>
        /// <returns>操作系统类型</returns>
        public static WindowsType GetOSType()
        {
            // Win7 is the default for any platform or version the switches do not match, such as
            // major version 10 or a non-Windows platform.
            WindowsType type = WindowsType.Win7;
            OperatingSystem os = Environment.OSVersion;
            switch (os.Platform)
            {
                // Win32Windows is the 9x line, and each minor version matched here maps to
                // DownWinXP.
                case PlatformID.Win32Windows:
                    switch (os.Version.Minor)
                    {
                        case 0:
                            type = WindowsType.DownWinXP;
                            break;
                        
                        case 10:
                            if (os.Version.Revision.ToString() == "2222A ")
                                type = WindowsType.DownWinXP;
                            else
                                type = WindowsType.DownWinXP;
                            break;
                        
                        case 90:
                            type = WindowsType.DownWinXP;
                            break;
                    }
                    break;
                case PlatformID.Win32NT:
                    switch (os.Version.Major)
                    {
                        case 3:
                            type = WindowsType.DownWinXP;
                            break;
                        
                        case 4:
                            type = WindowsType.DownWinXP;
                            break;
                        
                        // NT 5.0 maps to DownWinXP, while 5.1 and 5.2 map to WinXP.
                        case 5:
                            switch (os.Version.Minor)
                            {
                                case 0:
                                    type = WindowsType.DownWinXP;
                                    break;
                                
                                case 1:
                                    type = WindowsType.WinXP;
                                    break;
                                
                                case 2:
                                    type = WindowsType.WinXP;
                                    break;
                            }
                            break;
                        
                        case 6:
                            // 6.0 maps to Vista, 6.1 to Win7 and 6.2 to UpWin7. Other 6.x minors,
                            // such as 6.3, keep the Win7 default.
                            switch (os.Version.Minor)
                            {
                                case 0:
                                    type = WindowsType.Vista;
                                    break;
                                
                                case 1:
                                    type = WindowsType.Win7;
                                    break;
                                
                                case 2:
                                    type = WindowsType.UpWin7;
                                    break;
                            }
                            break;
                    }
                    break;
            }

            return type;
        }

        /// <summary>
        /// 获取内存信息
        /// </summary>
        /// <returns></returns>
        public static string MemoryInfo()
        {
            StringBuilder memInfoBuilder = new StringBuilder();
            #region 获取总物理内存，硬件的物理内存
            long totalPhysicalMemory = 0;
            // Sums the Capacity, in bytes, of each memory module that WMI reports.
            ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMemory");
            ManagementObjectCollection moc = mos.Get();
            int memNums = 1;
            foreach (ManagementBaseObject mbo in moc)
            {
                totalPhysicalMemory = totalPhysicalMemory + Convert.ToInt64(mbo["Capacity"]);
                ++memNums;
            }
            moc.Dispose();
            mos.Dispose();

            memInfoBuilder.Append("总物理内存:");
            // Whole megabytes: two modules of 8,589,934,592 bytes total 17,179,869,184 bytes,
            // which prints as 16384MB.
            memInfoBuilder.Append(totalPhysicalMemory / 1024 / 1024);
            memInfoBuilder.Append("MB;");
            #endregion

            //动态可用的内存，就是可能还会增加的值
            mos = new ManagementObjectSearcher("SELECT * FROM Win32_PerfFormattedData_PerfOS_Memory");
            moc = mos.Get();
            memInfoBuilder.Append("总可用内存:");
            long AvailableMBytes = 0;
            foreach (var mbo in moc)
            {
                // AvailableMBytes is already in megabytes, so each returned instance is summed
                // without conversion.
                AvailableMBytes= AvailableMBytes+Convert.ToInt64(mbo.Properties["AvailableMBytes"].Value);
                
            }
            moc.Dispose();
            mos.Dispose();
            memInfoBuilder.Append(AvailableMBytes);
            memInfoBuilder.Append("MB;");
            // Available memory as a percentage of installed memory: 4096 of 16384MB prints as
            // 25.00%. If no modules were counted, the divisor is 0 and the double division gives a
            // non-finite value.
            memInfoBuilder.AppendFormat("{0:F2}%可用; ", ((double)AvailableMBytes/(totalPhysicalMemory/1024/1024))*100);
            return memInfoBuilder.ToString();

        }

        /// <summary>
        /// 初始化CPU、内存信息计数器
        /// </summary>
        public static void Init()
        {
            try
            {
                // Samples the current process, looked up by its process name, on the local
                // machine.
                pcCpuLoad = new PerformanceCounter("Process", "% Processor Time", Process.GetCurrentProcess().ProcessName);
                pcCpuLoad.MachineName = ".";
                // The first NextValue of a rate counter only sets the baseline and returns 0.
                // Priming it here lets the first CpuLoad read return a real figure.
                pcCpuLoad.NextValue();
               
            }
            catch(Exception e)
            {
                logger.ErrorFormat("PCINFO初始化异常，异常信息为：{0}",e);
                // When this path is taken, pcCpuLoad stays null, so CpuLoad returns 0 and logs on
                // each read until a later Init call succeeds.
                RunCmd();
            }
        }
    }
}
