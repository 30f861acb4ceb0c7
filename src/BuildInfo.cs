/*
 * Serializable record of one platform's store build details: its bundle identifiers, version
 * strings and two store links.
 */
using System;
using UnityEngine;

[Serializable]
public class BuildInfo
{
    public enum Platform
    {
        iOS,
        Android,
    }

    public Platform platform;
    public string bundleID;
    public string bundleVersion;
    public string bundleBuildNumber;
    public string storeURL;
    public string directStoreURL;

    /// <summary>
    /// Produces the platform name followed by the version, e.g. "Android 1.2".
    /// </summary>
    public override string ToString()
    {
        return string.Format("{0} {1}", platform.ToString(), bundleVersion);
    }
}
