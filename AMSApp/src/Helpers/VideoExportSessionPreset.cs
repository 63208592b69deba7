namespace AMSApp.Helpers
{
    /// <summary>
    /// Members after LowQuality count up from 0: MediumQuality is 1, Preset1280x720 5, Passthrough
    /// 9; anything casting ints depends on this order.
    /// </summary>
    public enum VideoExportSessionPreset
    {
        LowQuality = 0, // AVAssetExportPresetLowQuality (low)
        MediumQuality, // AVAssetExportPresetMediumQuality (med)
        HighestQuality, // AVAssetExportPresetHighestQuality (best source quality)
        Preset640x480, // AVAssetExportPreset640x480
        Preset960x540, // AVAssetExportPreset960x540
        Preset1280x720, // AVAssetExportPreset1280x720
        Preset1920x1080, // AVAssetExportPreset1920x1080
        Preset3840x2160, // AVAssetExportPreset3840x2160
        AppleM4A, // AVAssetExportPresetAppleM4A - audio only
        Passthrough // AVAssetExportPresetPassthrough - deliver the original file with no re-encoding or transcoding.
    }
}
