// Stand-in for the package ThinkSharp.Licensing, written for this project because no registry here
// serves that package. Its verifier ALWAYS refuses: LoadAndVerify throws for any licence, so no
// licence-gated machine is ever unlocked by it. HardwareIdentifier gives a stable id of this
// computer. The namespace ThinkSharp exists (as the parent of ThinkSharp.Licensing) for the
// project's `using ThinkSharp;`.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace ThinkSharp.Licensing
{
    public static class Lic
    {
        /// <summary>Starts building a verifier.</summary>
        public static LicenseVerifier Verifier => new LicenseVerifier();
    }

    public sealed class LicenseVerifier
    {
        internal LicenseVerifier() { }
        public LicenseVerifier WithRsaPublicKey(string publicKey) => this;
        public LicenseVerifier WithoutApplicationCode() => this;

        /// <summary>Always throws: this stand-in cannot check signatures, so it accepts nothing.</summary>
        public SignedLicense LoadAndVerify(string license) =>
            throw new LicenseVerificationException("Licence refused: this build has no licence verifier.");
    }

    public sealed class LicenseVerificationException : Exception
    {
        public LicenseVerificationException(string message) : base(message) { }
    }

    public sealed class SignedLicense
    {
        private SignedLicense() { }
        public IDictionary<string, string> Properties { get; } = new Dictionary<string, string>();
    }

    public static class HardwareIdentifier
    {
        /// <summary>A hash of the machine name, OS and processor count, as 32 hex digits.</summary>
        public static string ForCurrentComputer()
        {
            string raw = Environment.MachineName + "|" + Environment.OSVersion.Platform + "|" + Environment.ProcessorCount;
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(raw))).Replace("-", "");
        }
    }
}
