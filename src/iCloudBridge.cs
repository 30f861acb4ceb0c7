using System.Runtime.InteropServices;

public class iCloudBridge
{
    //阶段一：保存和读取通过iCloud做的数据
#if UNITY_IPHONE && !UNITY_EDITOR
	[DllImport ("__Internal")]
    public static extern void iCloudKeyValue_Synchronize ();
	[DllImport ("__Internal")]
    public static extern void iCloudKeyValue_SetInt(string key, int value);
	[DllImport ("__Internal")]
    public static extern void iCloudKeyValue_SetFloat(string key, float value);

	[DllImport ("__Internal")]
    public static extern int iCloudKeyValue_GetInt(string key, int defaultValue);
	[DllImport ("__Internal")]
	public static extern float iCloudKeyValue_GetFloat(string key);

	[DllImport ("__Internal")]
    public static extern void iCloudKeyValue_SetString(string key, string value);

	[DllImport ("__Internal")]
    public static extern string iCloudKeyValue_GetString (string key);

    [DllImport("__Internal")]
    public static extern void iCloudKeyValue_Reset ();

	//阶段二：保存和读取iCloud目录下文件（文档）
    [DllImport ("__Internal")]
    public static extern void iCloudDoc_WriteDoc(string path);

    [DllImport ("__Internal")]
    public static extern void iCloudDoc_Synchronize();
#else
     public static void iCloudKeyValue_Synchronize() { return; }
     public static void iCloudKeyValue_SetInt(string key, int value) { return; }
     public static void iCloudKeyValue_SetFloat(string key, float value) { return; }
     public static int iCloudKeyValue_GetInt(string key, int defaultValue)
     {
         return defaultValue;
     }
     public static float iCloudKeyValue_GetFloat(string key)
     {
         return 0;
     }
     public static void iCloudKeyValue_SetString(string key, string value) { return; }
     public static string iCloudKeyValue_GetString(string key) { return string.Empty; }
     public static void iCloudKeyValue_Reset() { return; }
     public static void iCloudDoc_WriteDoc(string path) { return; }
     public static void iCloudDoc_Synchronize() { return; }
#endif
}
