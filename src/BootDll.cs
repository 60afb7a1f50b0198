/*
 * Wraps the native boot library so the updater can read and change boot slots. Each public method
 * first calls LoadBootData with FilePathHelper.Boot_Data and then makes one query or change.
 * Because of this, callers need no separate setup call, and every call reloads the boot data
 * before it acts. String results come back through StringBuilder buffers of fixed size, and
 * SetCurrentSlot turns the native return code into a bool.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace App.Updater
{
    /// <summary>
    /// 操作Boot.dll静态类
    /// </summary>
    public static class BootDll
    {
        /// <summary>
        /// DllImport attributes need a compile-time constant, so the path is a const literal here
        /// rather than the static readonly FilePathHelper.Boot_Dll.
        /// </summary>
        private const string boot_dll = @"\FlashDisk\GTC\boot.dll";
        #region 外部引用
        [DllImport(boot_dll, EntryPoint = "LoadBootData")]
        static extern int _LoadBootData([MarshalAs(UnmanagedType.LPStr)]string bootFile);
        [DllImport(boot_dll, EntryPoint = "GetNumberSlots")]
        static extern uint _GetNumberSlots();
        [DllImport(boot_dll, EntryPoint = "GetCurrentSlot")]
        static extern uint _GetCurrentSlot();
        [DllImport(boot_dll, EntryPoint = "GetBackupSlot")]
        static extern uint _GetBackupSlot();
        [DllImport(boot_dll, EntryPoint = "MarkBootSuccessful")]
        static extern int _MarkBootSuccessful();
        [DllImport(boot_dll, EntryPoint = "SetActiveBootSlot")]
        static extern int _SetActiveBootSlot(uint slot);
        [DllImport(boot_dll, EntryPoint = "SetSlotAsUnbootable")]
        static extern int _SetSlotAsUnbootable(uint slot);
        [DllImport(boot_dll, EntryPoint = "IsSlotBootable")]
        static extern int _IsSlotBootable(uint slot);
        [DllImport(boot_dll, EntryPoint = "GetSlotName")]
        static extern int _GetSlotName(uint slot, [MarshalAs(UnmanagedType.LPStr), Out] StringBuilder slotName, int slotNameLength);       
        [DllImport(boot_dll, EntryPoint = "IsSlotMarkedSuccessful")]
        static extern int _IsSlotMarkedSuccessful(uint slot);
        [DllImport(boot_dll, EntryPoint = "GetValidSlotNumber")]
        static extern int _GetValidSlotNumber();
        [DllImport(boot_dll, EntryPoint = "GetHighestPrioritySlotFromValid")]
        static extern uint _GetHighestPrioritySlotFromValid();
        [DllImport(boot_dll, EntryPoint = "GetStartupFileName")]
        static extern int _GetStartupFileName([MarshalAs(UnmanagedType.LPStr), Out] StringBuilder startUpFileName, int size);
        [DllImport(boot_dll, EntryPoint = "GetStartupTimeMilliseconds")]
        static extern uint _GetStartupTimeMilliseconds();
        [DllImport(boot_dll, EntryPoint = "GetStartupPath")]
        static extern int _GetStartupPath([MarshalAs(UnmanagedType.LPStr), Out] StringBuilder startUpFileName, int size);
        #endregion

        #region 公共方法
        /// <summary>
        /// 获取指定槽号的名称
        /// </summary>
        /// <param name="index">槽号</param>
        /// <returns></returns>
        public static string GetSlotName(uint index)
        {
            // The load runs at the start of each public method, so the value returned reflects
            // boot.data as it is at the time of the call.
            BootDll._LoadBootData(FilePathHelper.Boot_Data);
            // The capacity and the length argument use the same variable, so the native call is
            // told the real buffer size of 16.
            int length = 16;
            StringBuilder name = new StringBuilder(length);
            BootDll._GetSlotName(index, name, length);
            return name.ToString();
        }
        /// <summary>
        /// 获取当前槽位
        /// </summary>
        /// <returns></returns>
        public static uint GetCurrentSlotIndex()
        {
            BootDll._LoadBootData(FilePathHelper.Boot_Data);
            return BootDll._GetCurrentSlot();
        }
        /// <summary>
        /// 获取备份槽位
        /// </summary>
        /// <returns></returns>
        public static uint GetBackupSlotIndex()
        {
            BootDll._LoadBootData(FilePathHelper.Boot_Data);
            return BootDll._GetBackupSlot();
        }
        /// <summary>
        /// 设置当前槽位
        /// </summary>
        /// <param name="index">槽位索引</param>
        public static bool SetCurrentSlot(uint index)
        {
            BootDll._LoadBootData(FilePathHelper.Boot_Data);
            
            // The native call returns 0 on success, and any other code maps to false; for example,
            // a return of 1 gives false.
            return BootDll._SetActiveBootSlot(index) == 0;
        }
        /// <summary>
        /// 获取Startup名称
        /// </summary>
        /// <returns></returns>
        public static string GetStartupFileName()
        {
            BootDll._LoadBootData(FilePathHelper.Boot_Data);
            // This is the same buffer pattern with 10 characters for both the capacity and the
            // size passed in.
            StringBuilder startUpFileName = new StringBuilder(10);
            BootDll._GetStartupFileName(startUpFileName, 10);
            return startUpFileName.ToString();
        }
        #endregion
    }
}
