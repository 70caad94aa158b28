/*
 * Writes a minidump of the running process into a file the caller has opened, through dbghelp's
 * MiniDumpWriteDump. Write gathers the process handle, its ID and the current native thread ID,
 * and can attach the pointers of the exception being handled. It then chooses between two imports
 * of the same native function: one passes the exception structure by reference, the other a null
 * pointer, because a ref parameter cannot be null.
 */
using System;

using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace PlatformCommon.Helper
{
    /// <summary>
    /// 功能:记录系统运行时的崩溃信息<br/>
    /// </summary>
    public static class MiniDump
    {
        #region Enums

        /// <summary>
        /// Flags lets values be OR-ed into one dump type, e.g. WithDataSegs | WithHandleData gives
        /// 0x5. ValidTypeFlags is the union of all the other bits.
        /// </summary>
        [Flags]
        public enum Option : uint
        {
            // From dbghelp.h:
            Normal = 0x00000000,
            WithDataSegs = 0x00000001,
            WithFullMemory = 0x00000002,
            WithHandleData = 0x00000004,
            FilterMemory = 0x00000008,
            ScanMemory = 0x00000010,
            WithUnloadedModules = 0x00000020,
            WithIndirectlyReferencedMemory = 0x00000040,
            FilterModulePaths = 0x00000080,
            WithProcessThreadData = 0x00000100,
            WithPrivateReadWriteMemory = 0x00000200,
            WithoutOptionalData = 0x00000400,
            WithFullMemoryInfo = 0x00000800,
            WithThreadInfo = 0x00001000,
            WithCodeSegs = 0x00002000,
            WithoutAuxiliaryState = 0x00004000,
            WithFullAuxiliaryState = 0x00008000,
            WithPrivateWriteCopyMemory = 0x00010000,
            IgnoreInaccessibleMemory = 0x00020000,
            ValidTypeFlags = 0x0003ffff
        };

        /// <summary>
        /// Present asks Write to attach exception pointers; None (0) writes the dump without them.
        /// </summary>
        public enum ExceptionInfo : int
        {
            None,
            Present
        }

        [StructLayout(LayoutKind.Sequential, Pack = 4)] // Pack=4 is important! So it works also for x64!
        public struct MiniDumpExceptionInformation
        {
            /// <summary>
            /// Field order and types must mirror the native exception-information structure,
            /// because it is marshalled by reference as raw memory.
            /// </summary>
            public UInt32 ThreadId;
            public IntPtr ExceptionPointers;
            [MarshalAs(UnmanagedType.Bool)]
            public bool ClientPointers;
        }


        #endregion

        #region DllImport 使用导入其他dll里面的方法

        /// <summary>
        /// SetLastError keeps the Win32 error, so Marshal.GetLastWin32Error can explain a false
        /// return. ExactSpelling stops the runtime from also trying A or W suffixed names.
        /// </summary>
        [DllImport("dbghelp.dll",
            EntryPoint = "MiniDumpWriteDump",
            ExactSpelling = true,
            CharSet = CharSet.Unicode,
            SetLastError = true,
            CallingConvention = CallingConvention.StdCall)]

        static extern Boolean MiniDumpWriteDump(
                    IntPtr hProcess,              // Process Handle
                    UInt32 processId,             // Process ID
                    System.Runtime.InteropServices.SafeHandle hFile,                  // File Handle
                    UInt32 dumpType,              // Dump Type
                    ref MiniDump.MiniDumpExceptionInformation expParam,   //(IntPtr)0,
                    IntPtr userStreamParam,       //(IntPtr)0,
                    IntPtr callbackParam);         //(IntPtr)0

        [DllImport("dbghelp.dll",
            EntryPoint = "MiniDumpWriteDump",
            ExactSpelling = true,
            CharSet = CharSet.Unicode,
            SetLastError = true,
            CallingConvention = CallingConvention.StdCall)]

        static extern Boolean MiniDumpWriteDump(
                    IntPtr hProcess,              // Process Handle
                    UInt32 processId,             // Process ID
                    System.Runtime.InteropServices.SafeHandle hFile,                  // File Handle
                    UInt32 dumpType,              // Dump Type
                    IntPtr expParam,   //(IntPtr)0,
                    IntPtr userStreamParam,       //(IntPtr)0,
                    IntPtr callbackParam);         //(IntPtr)0



        /// <summary>
        /// Gives the native thread ID, which differs from the managed thread ID and is what the
        /// exception structure needs.
        /// </summary>
        [DllImport("kernel32.dll", ExactSpelling = true)]
        private static extern UInt32 GetCurrentThreadId();


        #endregion


        /// <summary>
        /// 方法 Write  创立一个崩溃类型文件 
        /// </summary>
        /// <param name="fileHandle"></param>
        /// <param name="options"></param>
        /// <param name="exceptionInfo"></param>
        /// <returns></returns>
        public static bool Write(
            SafeHandle fileHandle,
            Option options,
            ExceptionInfo exceptionInfo)
        {

            Process currentProcess = Process.GetCurrentProcess();
            IntPtr currentProcessHandle = currentProcess.Handle;
            uint currentProcessId = (uint)currentProcess.Id;

            
            MiniDumpExceptionInformation expParam;

            expParam.ThreadId = GetCurrentThreadId();
            expParam.ClientPointers = false;
            expParam.ExceptionPointers = IntPtr.Zero;

            // With Present, the pointers of the exception this thread is handling are taken. If
            // they come back zero, the dump is written as if None had been passed.
            if (exceptionInfo == ExceptionInfo.Present)
                expParam.ExceptionPointers = Marshal.GetExceptionPointers();

            bool bRet = false;
            // A zero pointer selects the import that passes IntPtr.Zero for the exception
            // parameter. Otherwise expParam goes by reference, with ClientPointers false because
            // the pointers belong to this same process.
            if (expParam.ExceptionPointers == IntPtr.Zero)
            {
                bRet = MiniDumpWriteDump(
                currentProcessHandle,
                currentProcessId,
                fileHandle,
                (uint)options,
                IntPtr.Zero,
                IntPtr.Zero, IntPtr.Zero);
            }
            else
            {
                bRet = MiniDumpWriteDump(
                currentProcessHandle,
                currentProcessId,
                fileHandle,
                (uint)options,
                ref expParam,
                IntPtr.Zero, IntPtr.Zero);
            }

            // False means the native call failed, and the Win32 error saved through SetLastError
            // holds the reason.
            return bRet;
        }

        /// <summary>
        /// Short form that never attaches exception pointers.
        /// </summary>
        public static bool Write(SafeHandle fileHandle, Option dumpType)
        {
            return Write(fileHandle, dumpType, ExceptionInfo.None);
        }

        #region 封装 Wirte CrashDump File 参数为 Stream
        /// <summary>
        /// Creates or overwrites the named file in the user's Personal folder and writes a
        /// full-memory dump there. That dump can grow as large as the process's memory.
        /// </summary>
        private static void WriteDumpFile(string strFile)
        {
            using (FileStream stream = new FileStream(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), strFile), FileMode.Create, FileAccess.ReadWrite, FileShare.Write))
            {
                Write(stream.SafeFileHandle, MiniDump.Option.WithFullMemory);
            }
        } 
        #endregion
    }
}
