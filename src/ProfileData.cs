/*
 * Lazily created shared instance with no state of its own; the public static field can also be
 * assigned directly.
 */
using Aliyun.OSS;
using UnityEngine;

public class ProfileData
{
    public static ProfileData instance;
    public ProfileData()
    {
    }
    public static ProfileData GetInstance()
    {
        if (instance == null)
        {
            instance = new ProfileData();
        }
        return instance;
    }
}
