/// <summary>
/// Plain field containers: DeviceInfo holds version strings and an SDK number, and PackageInfo
/// holds install times, name and version.
/// </summary>
public class DeviceInfo
{

    public string CODENAME;
    public string INCREMENTAL;
    public string RELEASE;
    public int SDK;
}

public class PackageInfo
{
    public long firstInstallTime;
    public long lastUpdateTime;
    public string packageName;
    public int versionCode;
    public string versionName;
}
