namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Defines the version of TPM FeatureBase
    /// </summary>
    public enum ThermalProtectionVersion
    {
        /// <summary>
        /// No member is 0, so default(ThermalProtectionVersion) matches no named version.
        /// </summary>
        TPMV1 = 1,
        TPMV2 = 2
    }
}
