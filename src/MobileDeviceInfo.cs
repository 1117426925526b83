/*
 * Static helper that writes the device's hardware, graphics and operating system details from
 * Unity's SystemInfo to the log, one property per line, using the same info prefix as the other
 * log lines here.
 */
using UnityEngine;

public class MobileDeviceInfo
{
    /// <summary>
    /// Holds no state and returns nothing, so it can be called at any point, for example at
    /// start-up to record which device is running. Each call writes 33 log lines.
    /// </summary>
    public static void Show()
    {
        Debug.LogFormat("##[info] SystemInfo.deviceModel : {0}", SystemInfo.deviceModel);
        Debug.LogFormat("##[info] SystemInfo.deviceName : {0}", SystemInfo.deviceName);
        // Enum-typed properties such as deviceType, graphicsDeviceType and npotSupport are printed
        // by their member names through string formatting.
        Debug.LogFormat("##[info] SystemInfo.deviceType : {0}", SystemInfo.deviceType);
        Debug.LogFormat("##[info] SystemInfo.deviceUniqueIdentifier : {0}", SystemInfo.deviceUniqueIdentifier);
        Debug.LogFormat("##[info] SystemInfo.graphicsDeviceID : {0}", SystemInfo.graphicsDeviceID);
        Debug.LogFormat("##[info] SystemInfo.graphicsDeviceName : {0}", SystemInfo.graphicsDeviceName);
        Debug.LogFormat("##[info] SystemInfo.graphicsDeviceType : {0}", SystemInfo.graphicsDeviceType);
        Debug.LogFormat("##[info] SystemInfo.graphicsDeviceVendor : {0}", SystemInfo.graphicsDeviceVendor);
        Debug.LogFormat("##[info] SystemInfo.graphicsDeviceVendorID : {0}", SystemInfo.graphicsDeviceVendorID);
        Debug.LogFormat("##[info] SystemInfo.graphicsDeviceVersion : {0}", SystemInfo.graphicsDeviceVersion);
        // Unity reports graphicsMemorySize and systemMemorySize in megabytes.
        Debug.LogFormat("##[info] SystemInfo.graphicsMemorySize : {0}", SystemInfo.graphicsMemorySize);
        Debug.LogFormat("##[info] SystemInfo.graphicsMultiThreaded : {0}", SystemInfo.graphicsMultiThreaded);
        Debug.LogFormat("##[info] SystemInfo.graphicsShaderLevel : {0}", SystemInfo.graphicsShaderLevel);
        Debug.LogFormat("##[info] SystemInfo.maxTextureSize : {0}", SystemInfo.maxTextureSize);
        Debug.LogFormat("##[info] SystemInfo.npotSupport : {0}", SystemInfo.npotSupport);
        Debug.LogFormat("##[info] SystemInfo.operatingSystem : {0}", SystemInfo.operatingSystem);
        Debug.LogFormat("##[info] SystemInfo.processorCount : {0}", SystemInfo.processorCount);
        Debug.LogFormat("##[info] SystemInfo.processorType : {0}", SystemInfo.processorType);
        Debug.LogFormat("##[info] SystemInfo.supportedRenderTargetCount : {0}", SystemInfo.supportedRenderTargetCount);
        Debug.LogFormat("##[info] SystemInfo.supports3DTextures : {0}", SystemInfo.supports3DTextures);
        Debug.LogFormat("##[info] SystemInfo.supportsAccelerometer : {0}", SystemInfo.supportsAccelerometer);
        Debug.LogFormat("##[info] SystemInfo.supportsComputeShaders : {0}", SystemInfo.supportsComputeShaders);
        Debug.LogFormat("##[info] SystemInfo.supportsGyroscope : {0}", SystemInfo.supportsGyroscope);
        Debug.LogFormat("##[info] SystemInfo.supportsImageEffects : {0}", SystemInfo.supportsImageEffects);
        Debug.LogFormat("##[info] SystemInfo.supportsInstancing : {0}", SystemInfo.supportsInstancing);
        Debug.LogFormat("##[info] SystemInfo.supportsLocationService : {0}", SystemInfo.supportsLocationService);
        Debug.LogFormat("##[info] SystemInfo.supportsRenderTextures : {0}", SystemInfo.supportsRenderTextures);
        Debug.LogFormat("##[info] SystemInfo.supportsRenderToCubemap : {0}", SystemInfo.supportsRenderToCubemap);
        Debug.LogFormat("##[info] SystemInfo.supportsShadows : {0}", SystemInfo.supportsShadows);
        Debug.LogFormat("##[info] SystemInfo.supportsSparseTextures : {0}", SystemInfo.supportsSparseTextures);
        Debug.LogFormat("##[info] SystemInfo.supportsStencil : {0}", SystemInfo.supportsStencil);
        Debug.LogFormat("##[info] SystemInfo.supportsVibration : {0}", SystemInfo.supportsVibration);
        Debug.LogFormat("##[info] SystemInfo.systemMemorySize : {0}", SystemInfo.systemMemorySize);
    }
}
