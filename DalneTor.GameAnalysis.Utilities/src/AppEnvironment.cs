/*
 * Holds a snapshot of application, operating system, runtime, user, licence, database and hardware
 * details, mostly as plain settable properties that start at placeholder values. CreateCopy builds
 * an independent instance by copying every backing field, and it clones the Version objects and
 * arrays so that changing an element in the copy leaves the source alone. A few members derive
 * values from the stored data: UtcOffset comes from the two timestamps, the highest installed
 * runtime from two parallel arrays, a version string and a version integer from AppVersion, and a
 * display string from three parallel screen arrays. Two hardware checksums are computed lazily
 * from the machine, motherboard and boot volume fields, and the first of them also includes the OS
 * serial number. Each checksum is cached in a field where zero means not yet computed, so the
 * hardware fields should be set before either checksum property is first read.
 */
using System;
using System.Text;
using DalneTor.Core;

namespace DalneTor.GameAnalysis.Utilities
{
    /// <summary>Represents the application environment, including details of the licence held.
    /// </summary>
    public sealed class AppEnvironment
    {
        private bool _osIsServer;
        private bool _userIsAdmin;
        private int _licenceNumber;
        private int _licenceOptions;
        private int _processorCount;
        private int _runtimeBytesPerPointer;
        private int _nativeBytesPerPointer;
        private int _processorNumberOfCores;
        private int _processorMaxClockSpeed;
        private int _computerSystemNumberOfProcessors;
        private int _computerSystemNumberOfLogicalProcessors;
        private int _computerSystemTotalPhysicalMemoryMb;
        /// <summary>
        /// Zero means not yet computed: HardwareCheckSum fills this field on first read, so a
        /// checksum that really comes out as zero is recalculated on every read.
        /// </summary>
        private int _hardwareCheckSum;
        /// <summary>
        /// Cache for HardwareCheckSum2, with the same rule that zero triggers a fresh calculation.
        /// </summary>
        private int _hardwareCheckSum2;

        // to enable _dateTime to convert to/from local/utc when using Subtract operator to get UtcOffset
        private DateTime _dateTime = FP.UnknownDate;
        /// <summary>
        /// UtcOffset subtracts this from _dateTime, so both must be set for the offset to mean
        /// anything; while both keep the same default the offset is 0.
        /// </summary>
        private DateTime _dateTimeUtc = FP.UnknownDate;

        private ProductNumber _product = ProductNumber.Unknown;
        private string _productName = "Unknown";
        private AppNumber _app = AppNumber.Unknown;
        private string _appName = "";
        private string _appComments = "";
        private Version _appVersion = new Version(0, 0, 0, 0);
        private DateTime _appVersionDate = FP.UnknownDate;
        private Version _supportPackVersion = new Version(0, 0, 0, 0);
        private DateTime _supportPackVersionDate = FP.UnknownDate;
        private Version _osVersion = new Version(0, 0, 0, 0);
        private string _osVersionServicePackString = "Unknown";
        private Version _runtimeVersion = new Version(0, 0, 0, 0);
        /// <summary>
        /// Parallel to _installedRuntimeServicePacks: entry i in each array describes the same
        /// runtime. GetInstalledRuntimeVersionMax reads both arrays at the same index, so the
        /// service pack array must be at least as long as this one.
        /// </summary>
        private Version[] _installedRuntimeVersions = new Version[0];
        private int[] _installedRuntimeServicePacks = new int[0];
        private string _currentCultureName = "";
        private string _currentUICultureName = "";
        private string _username = "-";
        private string _username1 = "-";
        private string _userDomainName = "-";
        private string _iniFileName = "-";
        private string _programDirectory = "Unknown";
        private string _referenceDirectory = "Unknown";
        private int _licenceeId = 28;
        private string _licenceeName = "Unknown";
        private DateTime _licenceExpiryDate = FP.UnknownDate;
        private string _licenceKey = "-";
        /// <summary>
        /// Serial numbers joined with '~'; the LicenceSerialNumbers property splits and joins this
        /// text.
        /// </summary>
        private string _licenceSerialNumberList = "";
        private string _dbCurrentFullName = "Unknown";
        /// <summary>
        /// Defaults to -1, a value no real size can take, unlike zero.
        /// </summary>
        private long _dbCurrentSize = -1;
        private string _dbCurrentDatabasePassword = "";
        private string _commandLine = "-";
        private string _machineName = "-";
        /// <summary>
        /// Parallel by index to _screenSizeY and _screenBitsPerPixel. ScreenInfo_ToString walks
        /// this array and reads Y at the same index, so Y must be at least as long.
        /// </summary>
        private int[] _screenSizeX = new int[0];
        private int[] _screenSizeY = new int[0];
        private int[] _screenBitsPerPixel = new int[0];
        /// <summary>
        /// Together with _machineName, _motherboardSerialNumber and _motherboardModel, this feeds
        /// both hardware checksums.
        /// </summary>
        private string _bootVolumeSerialNumber = "";
        private string _motherboardSerialNumber = "";
        private string _motherboardName = "";
        private string _motherboardManufacturer = "";
        private string _motherboardModel = "";
        private string _processorName = "";
        private string _processorUniqueId = "";
        /// <summary>
        /// Only the first hardware checksum includes this value.
        /// </summary>
        private string _osSerialNumber = "";
        private string _opticalDriveName = "";
        private string _computerSystemManufacturer = "";
        private string _computerSystemModel = "";
        private string _ideControllerName = "";
        private string _diskDrive0Name = "";
        private string _networkAdapterMacAddressList = "";
        private string _videoControllerName = "";
        private string _computerSystemProductId = "";
        private string _computerSystemProductUuid = "";
        private string _computerSystemProductName = "";
        private string _computerSystemProductVendor = "";
        private string _biosSerialNumber = "";
        private string _biosDescription = "";
        private string[] _processNames = new string[0];
        private string _foundException = "";
        /// <summary>
        /// Every backing field already has its value from its initializer, so only the
        /// auto-properties are set here; DbCurrentVersion keeps the default 0.
        /// </summary>
        public AppEnvironment()
        {
            EXEName = "Unknown";
            LicenceOptionsByCallType = 0;
            LicenceCallTypeMask = 0;
        }
        /// <summary>
        /// Builds a new instance and assigns every backing field from copyFrom; the object
        /// initializer can reach private fields because it runs inside the class. copyFrom must not
        /// be null.
        /// </summary>
        public static AppEnvironment CreateCopy(AppEnvironment copyFrom)
        {
            // Strings and value types are assigned directly, while Version objects and arrays are
            // cloned. The cached checksums are copied as they stand, so a zero cache makes the
            // copy compute its own checksum on first read.
            return new AppEnvironment()
            {
                _dateTime = copyFrom._dateTime,
                _dateTimeUtc = copyFrom._dateTimeUtc,
                _product = copyFrom._product,
                _productName = copyFrom._productName,
                _app = copyFrom._app,
                EXEName = copyFrom.EXEName,
                _appName = copyFrom._appName,
                _appComments = copyFrom._appComments,
                _appVersion = CloneCloneableItem(copyFrom._appVersion),
                _appVersionDate = copyFrom._appVersionDate,
                _supportPackVersion = CloneCloneableItem(copyFrom._supportPackVersion),
                _supportPackVersionDate = copyFrom._supportPackVersionDate,
                _osVersion = CloneCloneableItem(copyFrom._osVersion),
                _osVersionServicePackString = copyFrom._osVersionServicePackString,
                _osIsServer = copyFrom._osIsServer,
                _runtimeVersion = CloneCloneableItem(copyFrom._runtimeVersion),
                _installedRuntimeVersions = CloneCloneableArray(copyFrom._installedRuntimeVersions),
                _installedRuntimeServicePacks = CloneCopyableArray(copyFrom._installedRuntimeServicePacks),
                _currentCultureName = copyFrom._currentCultureName,
                _currentUICultureName = copyFrom._currentUICultureName,
                _username = copyFrom._username,
                _username1 = copyFrom._username1,
                _userDomainName = copyFrom._userDomainName,
                _userIsAdmin = copyFrom._userIsAdmin,
                _iniFileName = copyFrom._iniFileName,
                _programDirectory = copyFrom._programDirectory,
                _referenceDirectory = copyFrom._referenceDirectory,
                _licenceeId = copyFrom._licenceeId,
                _licenceeName = copyFrom._licenceeName,
                _licenceNumber = copyFrom._licenceNumber,
                _licenceExpiryDate = copyFrom._licenceExpiryDate,
                _licenceOptions = copyFrom._licenceOptions,
                LicenceOptionsByCallType = copyFrom.LicenceOptionsByCallType,
                LicenceCallTypeMask = copyFrom.LicenceCallTypeMask,
                _licenceKey = copyFrom._licenceKey,
                _licenceSerialNumberList = copyFrom._licenceSerialNumberList,
                DbCurrentVersion = copyFrom.DbCurrentVersion,
                _dbCurrentFullName = copyFrom._dbCurrentFullName,
                _dbCurrentSize = copyFrom._dbCurrentSize,
                _dbCurrentDatabasePassword = copyFrom._dbCurrentDatabasePassword,
                _commandLine = copyFrom._commandLine,
                _machineName = copyFrom._machineName,
                _processorCount = copyFrom._processorCount,
                _runtimeBytesPerPointer = copyFrom._runtimeBytesPerPointer,
                _nativeBytesPerPointer = copyFrom._nativeBytesPerPointer,
                _screenSizeX = CloneCopyableArray(copyFrom._screenSizeX),
                _screenSizeY = CloneCopyableArray(copyFrom._screenSizeY),
                _screenBitsPerPixel = CloneCopyableArray(copyFrom._screenBitsPerPixel),
                _bootVolumeSerialNumber = copyFrom._bootVolumeSerialNumber,
                _motherboardSerialNumber = copyFrom._motherboardSerialNumber,
                _motherboardName = copyFrom._motherboardName,
                _motherboardManufacturer = copyFrom._motherboardManufacturer,
                _motherboardModel = copyFrom._motherboardModel,
                _processorName = copyFrom._processorName,
                _processorUniqueId = copyFrom._processorUniqueId,
                _processorNumberOfCores = copyFrom._processorNumberOfCores,
                _processorMaxClockSpeed = copyFrom._processorMaxClockSpeed,
                _osSerialNumber = copyFrom._osSerialNumber,
                _opticalDriveName = copyFrom._opticalDriveName,
                _computerSystemManufacturer = copyFrom._computerSystemManufacturer,
                _computerSystemModel = copyFrom._computerSystemModel,
                _computerSystemNumberOfProcessors = copyFrom._computerSystemNumberOfProcessors,
                _computerSystemNumberOfLogicalProcessors = copyFrom._computerSystemNumberOfLogicalProcessors,
                _computerSystemTotalPhysicalMemoryMb = copyFrom._computerSystemTotalPhysicalMemoryMb,
                _ideControllerName = copyFrom._ideControllerName,
                _diskDrive0Name = copyFrom._diskDrive0Name,
                _networkAdapterMacAddressList = copyFrom._networkAdapterMacAddressList,
                _videoControllerName = copyFrom._videoControllerName,
                _processNames = CloneCopyableArray(copyFrom._processNames),
                _hardwareCheckSum = copyFrom._hardwareCheckSum,
                _hardwareCheckSum2 = copyFrom._hardwareCheckSum2,
                _computerSystemProductId = copyFrom._computerSystemProductId,
                _computerSystemProductUuid = copyFrom._computerSystemProductUuid,
                _computerSystemProductName = copyFrom._computerSystemProductName,
                _computerSystemProductVendor = copyFrom._computerSystemProductVendor,
                _biosSerialNumber = copyFrom._biosSerialNumber,
                _biosDescription = copyFrom._biosDescription,
                _foundException = copyFrom._foundException
            };       
        }
        /// <summary>
        /// Array.Clone makes a shallow copy: a new array holding the same elements. For value types
        /// and immutable strings this gives independent content.
        /// </summary>
        private static T[] CloneCopyableArray<T>(T[] value)
        {
            // Null passes through as null, so a property that was set to null is still null in the
            // copy.
            if (value == null) { return null; }
            return (T[])value.Clone();
        }
        /// <summary>
        /// Builds a new array and clones each element in turn, so the copy shares no Version
        /// objects with the source.
        /// </summary>
        private static T[] CloneCloneableArray<T>(T[] value) where T : class, ICloneable
        {
            if (value == null) { return null; }
            var cloneOfArray = new T[value.Length];
            for (int i = 0; i < value.Length; i++)
            {
                // Null elements stay null, because CloneCloneableItem returns null for them.
                cloneOfArray[i] = CloneCloneableItem<T>(value[i]);
            }
            return cloneOfArray;
        }
        /// <summary>
        /// Casts the object returned by ICloneable.Clone back to T. A null item returns null
        /// instead of throwing.
        /// </summary>
        private static T CloneCloneableItem<T>(T item) where T : class, ICloneable
        {
            if (item == null) { return null; }
            return (T)item.Clone();
        }
        public DateTime DateTime 
        {
            get { return _dateTime; }
            set { _dateTime = value; }
        }
        public DateTime DateTimeUtc
        {
            get { return _dateTimeUtc; }
            set { _dateTimeUtc = value; }
        }
        /// <summary>Gets the time offset between local time and UTC time in hours</summary>
        public double UtcOffset
        {
            // DateTime subtraction works on ticks and ignores Kind. Local 14:30 and UTC 12:30 on
            // the same day give 2.0, and a zone behind UTC gives a negative value.
            get { return (_dateTime - _dateTimeUtc).TotalHours; }
        }

        public ProductNumber ProductNumber
        {
            get { return _product; }
            set { _product = value; }
        }

        public string ProductName 
        {
            get { return _productName; }
            set { _productName = value; }
        }

        public AppNumber AppNumber
        {
            get { return _app; }
            set { _app = value; }
        }

        public string AppName 
        {
            get { return _appName; }
            set { _appName = value; }
        }

        public string AppComments 
        {
            get { return _appComments; }
            set { _appComments = value; }
        }

        public Version AppVersion
        {
            get { return _appVersion; }
            set { _appVersion = value; }
        }

        public DateTime AppVersionDate
        {
            get { return _appVersionDate; }
            set { _appVersionDate = value; }
        }

        /// <summary>
        /// Auto-property with no field initializer; the constructor sets it to "Unknown".
        /// </summary>
        public string EXEName { get; set; }

        public Version OsVersion
        {
            get { return _osVersion; }
            set { _osVersion = value; }
        }

        public string OsVersionServicePackString
        {
            get { return _osVersionServicePackString; }
            set { _osVersionServicePackString = value; }
        
        }

        public bool OsIsServer 
        {
            get { return _osIsServer; }
            set { _osIsServer = value; }
        }

        public Version RuntimeVersion
        {
            get { return _runtimeVersion; }
            set { _runtimeVersion = value; }
        }

        public Version[] InstalledRuntimeVersions 
        {
            get { return _installedRuntimeVersions; }
            set { _installedRuntimeVersions = value; }
        }

        public int[] InstalledRuntimeServicePacks
        {
            get { return _installedRuntimeServicePacks; }
            set { _installedRuntimeServicePacks = value; }
        }
        
        // Useful when a single metric needs to be compared
        public Version InstalledRuntimeVersionMax
        {
            // Uses the same scan as GetInstalledRuntimeVersionMax and keeps only the version.
            get
            {
                Version v = null; int sp = 0;
                GetInstalledRuntimeVersionMax(ref v, ref sp);
                if (v == null) { v = new Version(0, 0, 0, 0); }
                return v;
            }
        }
        /// <summary>
        /// Returns the service pack of the entry that InstalledRuntimeVersionMax picks, or 0 when
        /// the list is empty.
        /// </summary>
        public int InstalledRuntimeServicePackMax
        {
            get
            {
                Version v = null; int sp = 0;
                GetInstalledRuntimeVersionMax(ref v, ref sp);
                return sp;
            }
        }
        /// <summary>
        /// Keeps the highest version and, among equal versions, the highest service pack. For
        /// versions {2.0, 4.0, 4.0} with packs {2, 0, 1}, it ends with 4.0 and 1.
        /// </summary>
        public void GetInstalledRuntimeVersionMax(ref Version maxVersion, ref int maxServicePack)
        {
            // Whatever the ref arguments held on entry is discarded, so the result depends only on
            // the arrays.
            maxVersion = null;    maxServicePack = 0;
            // The loop runs over the version array, so an empty array leaves maxVersion null and
            // maxServicePack 0.
            for (int i = 0; i < _installedRuntimeVersions.Length; i++)
            {
                Version v = _installedRuntimeVersions[i]; int sp = _installedRuntimeServicePacks[i];
                // Version's == compares by value, so an entry equal to the current maximum can
                // still win with a higher service pack.
                if ( maxVersion == null || v > maxVersion ||  (v == maxVersion && sp > maxServicePack) ) 
                { maxVersion = v; maxServicePack = sp; }
            }
        }        

        public string CurrentCultureName 
        {
            get { return _currentCultureName; }
            set { _currentCultureName = value; }
        }

        public string CurrentUICultureName
        {
            get { return _currentUICultureName; }
            set { _currentUICultureName = value; }
        }

        public string Username
        {
            get { return _username; }
            set { _username = value; }
        }

        public string Username1
        {
            get { return _username1; }
            set { _username1 = value; }
        }

        public string UserDomainName
        {
            get { return _userDomainName; }
            set { _userDomainName = value; }
        }

        public bool UserIsAdmin
        {
            get { return _userIsAdmin; }
            set { _userIsAdmin = value; }
        }

        public string IniFileName
        {
            get { return _iniFileName; }
            set { _iniFileName = value; }
        }

        public string ProgramDirectory
        {
            get { return _programDirectory; }
            set { _programDirectory = value; }
        }

        public string ReferenceDirectory
        {
            get { return _referenceDirectory; }
            set { _referenceDirectory = value; }
        }

        public int LicenceeId
        {
            get { return _licenceeId; }
            set { _licenceeId = value; }
        }

        public string LicenceeName
        {
            get { return _licenceeName; }
            set { _licenceeName = value; }
        }




        public int LicenceNumber
        {
            get { return _licenceNumber; }
            set { _licenceNumber = value; }
        }

        public DateTime LicenceExpiryDate
        {
            get { return _licenceExpiryDate; }
            set { _licenceExpiryDate = value; }
        }

        public int LicenceOptions
        {
            get { return _licenceOptions; }
            set { _licenceOptions = value; }
        }

            public int LicenceOptionsByCallType { get; set; }

            public byte LicenceCallTypeMask { get; set; }           

        public string LicenceKey
        {
            get { return _licenceKey; }
            set { _licenceKey = value; }
        }
       
        public string LicenceSerialNumberList
        {
            get { return _licenceSerialNumberList; }
            set { _licenceSerialNumberList = value; }
        }

        /// <summary>
        /// Auto-property with no initializer, so it starts at 0 and CreateCopy copies it through
        /// the property.
        /// </summary>
        public int DbCurrentVersion { get; set; }

        public string DbCurrentFullName 
        {
            get { return _dbCurrentFullName; }
            set { _dbCurrentFullName = value; }
        }

        public long DbCurrentSize
        {
            get { return _dbCurrentSize; }
            set { _dbCurrentSize = value; }
        }

        public string DbCurrentDatabasePassword
        {
            get { return _dbCurrentDatabasePassword; }
            set { _dbCurrentDatabasePassword = value; }
        }

        public string CommandLine
        {
            get { return _commandLine; }
            set { _commandLine = value; }
        }

        public string MachineName
        {
            get { return _machineName; }
            set { _machineName = value; }
        }

        public int ProcessorCount
        {
            get { return _processorCount; }
            set { _processorCount = value; }
        }

        public int RuntimeBytesPerPointer
        {
            get { return _runtimeBytesPerPointer; }
            set { _runtimeBytesPerPointer = value; }
        }

        public int NativeBytesPerPointer
        {
            get { return _nativeBytesPerPointer; }
            set { _nativeBytesPerPointer = value; }
        }

        public int[] ScreenSizeX 
        {
            get { return _screenSizeX; }
            set { _screenSizeX = value; }
        }

        public int[] ScreenSizeY
        {
            get { return _screenSizeY; }
            set { _screenSizeY = value; }
        }

        public int[] ScreenBitsPerPixel 
        {
            get { return _screenBitsPerPixel; }
            set { _screenBitsPerPixel = value; }
        }

        public string BootVolumeSerialNumber
        {
            get { return _bootVolumeSerialNumber; }
            set { _bootVolumeSerialNumber = value; }
        }

        public string MotherboardSerialNumber
        {
            get { return _motherboardSerialNumber; }
            set { _motherboardSerialNumber = value; }
        }

        public string MotherboardName
        {
            get { return _motherboardName; }
            set { _motherboardName = value; }
        }

        public string MotherboardManufacturer
        {
            get { return _motherboardManufacturer; }
            set { _motherboardManufacturer = value; }
        }

        public string MotherboardModel
        {
            get { return _motherboardModel; }
            set { _motherboardModel = value; }
        }

        public string ProcessorName
        {
            get { return _processorName; }
            set { _processorName = value; }
        }

        public string ProcessorUniqueId
        {
            get { return _processorUniqueId; }
            set { _processorUniqueId = value; }
        }

        public int ProcessorNumberOfCores
        {
            get { return _processorNumberOfCores; }
            set { _processorNumberOfCores = value; }
        }

        public int ProcessorMaxClockSpeed
        {
            get { return _processorMaxClockSpeed; }
            set { _processorMaxClockSpeed = value; }
        }

        public string OsSerialNumber
        {
            get { return _osSerialNumber; }
            set { _osSerialNumber = value; }
        }

        public string OpticalDriveName
        {
            get { return _opticalDriveName; }
            set { _opticalDriveName = value; }
        }

        public string ComputerSystemManufacturer
        {
            get { return _computerSystemManufacturer; }
            set { _computerSystemManufacturer = value; }
        }

        public string ComputerSystemModel
        {
            get { return _computerSystemModel; }
            set { _computerSystemModel = value; }
        }

        public int ComputerSystemNumberOfProcessors
        {
            get { return _computerSystemNumberOfProcessors; }
            set { _computerSystemNumberOfProcessors = value; }
        }

        public int ComputerSystemNumberOfLogicalProcessors
        {
            get { return _computerSystemNumberOfLogicalProcessors; }
            set { _computerSystemNumberOfLogicalProcessors = value; }
        }

        public int ComputerSystemTotalPhysicalMemoryMb
        {
            get { return _computerSystemTotalPhysicalMemoryMb; }
            set { _computerSystemTotalPhysicalMemoryMb = value; }
        }

        public string IdeControllerName
        {
            get { return _ideControllerName; }
            set { _ideControllerName = value; }
        }

        public string DiskDrive0Name
        {
            get { return _diskDrive0Name; }
            set { _diskDrive0Name = value; }
        }


        public string NetworkAdapterMacAddressList
        {
            get { return _networkAdapterMacAddressList; }
            set { _networkAdapterMacAddressList = value; }
        }

        public string VideoControllerName
        {
            get { return _videoControllerName; }
            set { _videoControllerName = value; }
        }

        public string[] ProcessNames
        {
            get { return _processNames; }
            set { _processNames = value; }
        }

        public int HardwareCheckSum
        {
            get
            {
                // On first read, computes the checksum from the current hardware fields, including
                // the OS serial number, and caches it.
                if (_hardwareCheckSum == 0) { _hardwareCheckSum = GetHardwareCheckSum(true); }
                return _hardwareCheckSum;
            }
            // Assigning 0 clears the cache, so the next read recomputes from the current fields.
            set { _hardwareCheckSum = value; }
        }

        public int HardwareCheckSum2
        {
            get
            {
                // Leaves out the OS serial number, so a change to that value alone does not change
                // this checksum.
                if (_hardwareCheckSum2 == 0) { _hardwareCheckSum2 = GetHardwareCheckSum(false); }
                return _hardwareCheckSum2;
            }
            set { _hardwareCheckSum2 = value; }
        }

        public string ComputerSystemProductId
        {
            get { return _computerSystemProductId; }
            set { _computerSystemProductId = value; }
        }

        public string ComputerSystemProductUuid
        {
            get { return _computerSystemProductUuid; }
            set { _computerSystemProductUuid = value; }
        }

        public string ComputerSystemProductName
        {
            get { return _computerSystemProductName; }
            set { _computerSystemProductName = value; }
        }

        public string ComputerSystemProductVendor
        {
            get { return _computerSystemProductVendor; }
            set { _computerSystemProductVendor = value; }
        }

        public string BiosSerialNumber
        {
            get { return _biosSerialNumber; }
            set { _biosSerialNumber = value; }
        }

        public string BiosDescription
        {
            get { return _biosDescription; }
            set { _biosDescription = value; }
        }

        private static StringBuilder AppendVersion(StringBuilder buffer, Version version, bool includeRevision)
        {
            // Writes 'V' and then Major.Minor.Build, so 3.2.15 becomes V3.2.15; the revision is
            // added only when includeRevision is true.
            buffer.Append('V').Append(version.Major).Append('.').Append(version.Minor).Append('.').Append(version.Build);
            if (includeRevision) { buffer.Append('.').Append(version.Revision); }
            return buffer;
        }
        public string[] LicenceSerialNumbers
        {
            // Splits on '~'. A round trip through the setter gives back the same array only when
            // no element itself contains '~'.
            get { return LicenceSerialNumberList.Split('~'); }
            // string.Join puts '~' between elements, so { "A1", "B2" } is stored as A1~B2.
            set { _licenceSerialNumberList = string.Join("~", value); }
        }

        public string AppVersionString
        {
            // Uses the AppendVersion format without the revision, for example V3.2.15.
            get { return AppendVersion(new StringBuilder(), AppVersion, false).ToString(); }
        }

        public int AppVersionInt
        {
            // Packs the version into one comparable integer: 3.2.15 gives 300000 + 2000 + 15 =
            // 302015. The parts stay apart only while Minor is below 100 and Build below 1000.
            // Because of checked, a result past the int range throws OverflowException instead of
            // wrapping.
            get { return checked(100000 * AppVersion.Major + 1000 * AppVersion.Minor + AppVersion.Build); }
        }

        public string ScreenInfo 
        {
            // Joins the screen entries with a comma and a space.
            get { return ScreenInfo_ToString(_screenSizeX, _screenSizeY, _screenBitsPerPixel, ", "); }
        }
        public string FoundException  { get { return _foundException; } set {  _foundException = value; } } 

        /// <summary>
        /// Emits one WxH entry for each element of screenSizeX and adds xBits when that index has a
        /// positive bits value. X {1920, 1280}, Y {1080, 1024}, bits {32} with ", " give
        /// 1920x1080x32, 1280x1024. A null screenSizeX gives an empty string.
        /// </summary>
        public static string ScreenInfo_ToString(int[] screenSizeX, int[] screenSizeY, int[] screenBitsPerPixel, string separator)
        {
            var buffer = new StringBuilder();
            if (screenSizeX != null)
            {
                // Empty before the first entry and the separator after it, so the result never
                // starts with a separator.
                string sep = "";
                for (int i = 0; i < screenSizeX.Length; i++)
                {
                    buffer.Append(sep).Append(screenSizeX[i]).Append('x').Append(screenSizeY[i]);
                    // The bits value is optional for each screen: a null or shorter array, or a
                    // value that is zero or negative, just omits the suffix.
                    if (screenBitsPerPixel != null && i < screenBitsPerPixel.Length && screenBitsPerPixel[i] > 0)
                    {
                        buffer.Append('x').Append(screenBitsPerPixel[i]);
                    }
                    sep = separator;
                }
            }
            return buffer.ToString();
        }

        /// <summary>
        /// Passes the instance's stored hardware fields to the static overload, so the result
        /// reflects their values at the moment of the call.
        /// </summary>
        private int GetHardwareCheckSum(bool includeOsSerialNumber)
        {
            return GetHardwareCheckSum
            (
                _machineName, _motherboardSerialNumber, _motherboardModel, _bootVolumeSerialNumber,
                includeOsSerialNumber, _osSerialNumber
            );
        }

        /// <summary>
        /// Joins the fields in a fixed order, adds the OS serial number only when asked, and hashes
        /// the text with GetCheckSum. In C# concatenation a null field counts as empty.
        /// </summary>
        public static int GetHardwareCheckSum
        (
            string machineName, string motherboardSerialNumber, string motherboardModel, 
            string bootVolumeSerialNumber, bool includeOsSerialNumber, string osSerialNumber
        )
        {
            return GetCheckSum
            (
                machineName + motherboardSerialNumber + motherboardModel + bootVolumeSerialNumber + 
                   (includeOsSerialNumber ? osSerialNumber : "")
            );
        }
        /// <summary>
        /// Appends a fixed suffix and then folds the text four characters at a time: the low byte
        /// of each character is shifted into byte 0 to 3 of an int and XORed into the total.
        /// </summary>
        private static int GetCheckSum(string inValue)
        {
            // Input "AB" becomes "ABG.28": its six characters form one full group, and
            // 'A','B','G','.' give 0x2E474241.
            string mVal = inValue + "G.28";
            int checkSum = 0;
            int j = 0;
            // Integer division drops a trailing partial group, so up to three final characters
            // never affect the result; in the "AB" case that is the trailing "28".
            for (int i = 0; i < (mVal.Length / 4); i++)
            {
                // Masking with 0xFF keeps only the low byte of each UTF-16 character, so
                // characters that differ only above that byte hash the same.
                for (int k = 0; k <= 3; k++)
                {
                    //XOR these to get the check sum
                    checkSum = checkSum ^ (mVal[j] & 0xFF) << (8 * k);
                    j = j + 1;
                }
            }
            // The same input always gives the same value, which is what lets the cached checksums
            // be compared across runs.
            return checkSum;
        }

        public bool IsVirtualMachine()
        {
            // Both the manufacturer and the model must match, ignoring case. A null field fails
            // string.Equals, so missing data counts as not a virtual machine.
            if (string.Equals(_computerSystemManufacturer, "Microsoft Corporation", StringComparison.InvariantCultureIgnoreCase)
                && string.Equals(_computerSystemModel, "Virtual Machine", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the same instance the parameterless constructor builds, with every field at its
        /// placeholder value.
        /// </summary>
        public static AppEnvironment CreateEmpty()
        {
            return new AppEnvironment(); 
        }
    }
}
