/*
 * Holds the settings for one update package: version and hardware matching, result display and
 * confirmation, VID and PID, restart and factory-restore flags, a language option, file and
 * profile option lists, and serial-number lists. Every member is a plain get/set property over a
 * field, and the only logic is the defaults set in the constructor. A public parameterless
 * constructor with read/write properties is the shape System.Xml.Serialization's XmlSerializer
 * requires.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace App.Updater
{
    public class UpdateOptions
    {
        /// <summary>
        /// Only the bool and UInt16 members get defaults here; LanguageOption, FileOptions,
        /// ProfileOptions and SNLists stay null until they are assigned.
        /// </summary>
        public UpdateOptions()
        {
            MatchFirmware = true;
            MatchHardware = true;
            ShowResult = true;
            NeedConfirm = true;
            // These are fixed defaults that callers can overwrite through the properties; both
            // fields are UInt16, limited to the range 0 to 65535.
            PID = 206;
            VID = 1118;
            FactoryRestore = false;
            LinkStart = false;
            IsToolingUpdate = false;
        }
        #region private field

        private bool _MatchFirmware;
        private bool _MatchHardware;
        private bool _ShowResult;
        private bool _NeedConfirm;
        private UInt16 _VID;
        private UInt16 _PID;
        private LanguageOption _LanguageOption;
        private List<FileOption> _FileOptions;
        private bool _LinkStart;
        private bool _FactoryRestore;
        private List<ProfileOption> _ProfileOptions;
        /// <summary>
        /// FileOptionHelper passes this string, together with an option's SNListName and the device
        /// serial number, to UpdateEntity.MatchSerialNumber.
        /// </summary>
        private string _SNLists;

        private bool _IsToolingUpdate;

        #endregion

        #region public property

        /// <summary>
        /// 匹配系统版本
        /// </summary>
        public bool MatchFirmware
        {
            get { return this._MatchFirmware; }
            set { this._MatchFirmware = value; }
        }

        /// <summary>
        /// 匹配系统硬件
        /// </summary>
        public bool MatchHardware
        {
            get { return this._MatchHardware; }
            set { this._MatchHardware = value; }
        }

        /// <summary>
        /// 安装完成显示结果
        /// </summary>
        public bool ShowResult
        {
            get { return this._ShowResult; }
            set { this._ShowResult = value; }
        }

        public bool NeedConfirm
        {
            get { return this._NeedConfirm; }
            set { this._NeedConfirm = value; }
        }

        public UInt16 VID
        {
            get { return this._VID; }
            set { this._VID = value; }
        }

        public UInt16 PID
        {
            get { return this._PID; }
            set { this._PID = value; }
        }

        #endregion

        #region language property

        public LanguageOption LanguageOption
        {
            get { return this._LanguageOption; }
            set { this._LanguageOption = value; }
        }

        #endregion

        #region file option property

        /// <summary>
        /// When this is null or empty, UpdateFileOptions returns without doing anything.
        /// </summary>
        public List<FileOption> FileOptions
        {
            get { return this._FileOptions; }
            set { this._FileOptions = value; }
        }

        /// <summary>
        /// 安装后是否重启
        /// </summary>
        public bool LinkStart
        {
            get { return this._LinkStart; }
            set { this._LinkStart = value; }
        }

        /// <summary>
        /// 是否恢复出厂
        /// </summary>
        public bool FactoryRestore
        {
            get { return this._FactoryRestore; }
            set { this._FactoryRestore = value; }
        }

        #endregion

        #region profile option property

        public List<ProfileOption> ProfileOptions
        {
            get { return this._ProfileOptions; }
            set { this._ProfileOptions = value; }
        }

        #endregion

        #region SN property

        public string SNLists
        {
            get { return this._SNLists; }
            set { this._SNLists = value; }
        }

        /// <summary>
        /// Defaults to false, set in the constructor.
        /// </summary>
        public bool IsToolingUpdate
        {
            get { return _IsToolingUpdate; }
            set { _IsToolingUpdate = value; }
        }
        #endregion
    }
}
