/*
 * Declares length limits for request building: a fixed challenge length of 36, and minimum and
 * maximum pairs for certificate names, subunit names and permission descriptions.
 */
namespace IntegratorKSeF.DataModels.KSeF2._0.RequestBuilding
{
    public static class ValidValues
    {
        public const int RequiredChallengeLength = 36;

        //Uprawnienia
        public const int CertificateNameMinLength = 5;
        public const int CertificateNameMaxLength = 100;

        public const int SubunitNameMinLength = 5;
        public const int SubunitNameMaxLength = 256;

        public const int PermissionDescriptionMinLength = 5;
        public const int PermissionDescriptionMaxLength = 256;
    }
}
