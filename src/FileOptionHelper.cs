/*
 * Applies the file operations listed in an update's options, which are copies and deletes of files
 * and directories. UpdateFileOptions reads the device serial number from the host profile under
 * userdataPath. For each FileOption it then applies the serial-number and category filters and
 * dispatches on the option's mode. Path holds either a single path or a source and target
 * separated by ';' or ','. The relative modes prefix the source with servicePath. Sources or
 * targets that do not exist are skipped quietly, and CopyFile, DeleteDirectory and DeleteFile
 * catch and log exceptions, so a failing entry does not stop the loop.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using XmasCE.IO.Profile;

namespace App.Updater
{
    public class FileOptionHelper
    {
        /// <summary>
        /// 文件更新
        /// </summary>
        /// <param name="userdataPath"></param>
        /// <param name="updateOptions"></param>
        public static void UpdateFileOptions(string userdataPath, UpdateOptions updateOptions, string servicePath,string appHostProfile)
        {
            List<FileOption> options = updateOptions.FileOptions;
            // A null or empty list returns before the splash message is shown and before the
            // profile is read.
            if (options == null || options.Count == 0) return;
            //当前SN判断
            Log.WriteLine("Program", "Copy Directory Start.");
            Splash.Entity.ShowMessage(Resources.GetString("Update_CopyFiles"));            
            // The profile path is joined with one backslash; for example, userdataPath "A" and
            // appHostProfile "B.Host" give "A\B.Host".
            iProfile appHost = new iProfile(string.Format(@"{0}\{1}", userdataPath, appHostProfile));           
            // The value "?" is used when the key is absent, and the result is trimmed before
            // matching.
            string serialNumber = appHost.GetValue("General", "SerialNumber", "?").Trim();

            foreach (FileOption option in options)
            {
                if (string.IsNullOrEmpty(option.Path)) continue;
                // An option is skipped when either matcher returns 0; the category is matched
                // against the controller firmware version as a string.
                if (UpdateEntity.MatchSerialNumber(updateOptions.SNLists, option.SNListName, serialNumber) == 0 
                    || UpdateEntity.MatchCategory(option.Category, Controller.FWVersion.ToString()) == 0) continue;
                switch (option.Mode)
                {
                    case FileOptionMode.CopyDirectory:
                        // The path is split on either separator: element 0 is the source and
                        // element 1 is the target, and any further parts are ignored. For example,
                        // "\A\x;\B\x" copies "\A\x" to "\B\x", while a path with no separator does
                        // nothing.
                        string[] copyDirs = option.Path.Split(new char[] { ';', ',' });
                        if (copyDirs.Length > 1) CopyDirectory(copyDirs[0], copyDirs[1]);
                        break;
                    case FileOptionMode.CopyFile:
                        string[] copyFiles = option.Path.Split(new char[] { ';', ',' });
                        if (copyFiles.Length > 1) CopyFile(copyFiles[0], copyFiles[1]);
                        break;
                    case FileOptionMode.DeleteDirectory:
                        DeleteDirectory(option.Path);
                        break;
                    case FileOptionMode.DeleteFile:
                        DeleteFile(option.Path);
                        break;
                    case FileOptionMode.CopyFileRelativePath:
                        string[] copyFilesRe = option.Path.Split(new char[] { ';', ',' });
                        // servicePath is joined without adding a separator, so the relative part
                        // must supply its own leading backslash; for example, servicePath "\S"
                        // with "\app\a.exe;\T\a.exe" copies "\S\app\a.exe".
                        if (copyFilesRe.Length > 1) CopyFile(string.Format("{0}{1}", servicePath, copyFilesRe[0]), copyFilesRe[1]);
                        break;
                    case FileOptionMode.CopyDirectoryRelativePath:
                        string[] copyDirsRe = option.Path.Split(new char[] { ';', ',' });
                        if (copyDirsRe.Length > 1) CopyDirectory(string.Format("{0}{1}", servicePath, copyDirsRe[0]), copyDirsRe[1]);
                        break;
                }
            }
        }

        /// <summary>
        /// 拷贝文件夹
        /// </summary>
        /// <param name="sourceDir"></param>
        /// <param name="targetDir"></param>
        private static void CopyDirectory(string sourceDir, string targetDir)
        {
            // A source directory that does not exist is skipped without any log entry.
            if (Directory.Exists(sourceDir))
            {
                Log.WriteLine("Program", "Copy Directory: from" + sourceDir + " to " + targetDir);
                DirectoryEx.Copy(sourceDir, targetDir);
                Log.WriteLine("Program", "Copy Directory  Commpleted.");

            }
        }

        /// <summary>
        /// 拷贝文件
        /// </summary>
        /// <param name="sourceFileName"></param>
        /// <param name="targetFileName"></param>
        private static void CopyFile(string sourceFileName, string targetFileName)
        {
            if (File.Exists(sourceFileName))
            {
                Log.WriteLine("Program", "Copy File: from " + sourceFileName + " to " + targetFileName);
                try
                {
                    FileInfo newTargetFileInfo = new FileInfo(targetFileName);
                    // The target's parent directory is created first, because File.Copy fails when
                    // the destination directory is missing.
                    if (!Directory.Exists(newTargetFileInfo.DirectoryName))
                    {
                        Directory.CreateDirectory(newTargetFileInfo.DirectoryName);
                    }
                    // The read-only flag is cleared first, because File.Copy with overwrite set
                    // still throws on a read-only target.
                    if (newTargetFileInfo.Exists && (newTargetFileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        newTargetFileInfo.Attributes &= ~FileAttributes.ReadOnly;
                    File.Copy(sourceFileName, targetFileName, true);
                }
                catch (Exception ex)
                {
                    Log.WriteLine("Program", "Copy File Exception:" + ex.Message);
                }
                // This line is logged whether the copy succeeded or an exception was caught.
                Log.WriteLine("Program", "Copy File.");
            }
        }

        /// <summary>
        /// 删除文件夹
        /// </summary>
        /// <param name="directory"></param>
        private static void DeleteDirectory(string directory)
        {
            try
            {
                if (!Directory.Exists(directory)) return;//文件夹不存在
                Log.WriteLine("Program", "Copy Directory:" + directory);
                // Passing true deletes the directory recursively, including all files and
                // subdirectories.
                Directory.Delete(directory, true);
            }
            catch (Exception ex)
            {
                Log.WriteLine("Program", "Delete Directory Exception:" + ex.Message);
            }
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="fileName"></param>
        private static void DeleteFile(string fileName)
        {
            try
            {
                if (!File.Exists(fileName)) return;//文件不存在
                Log.WriteLine("Program", "Copy File:" + fileName);
                File.Delete(fileName);
            }
            catch (Exception ex)
            {
                Log.WriteLine("Program", "Delete File Exception:" + ex.Message);
            }
        }
    }
}
