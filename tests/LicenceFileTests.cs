/*
 * Tests the licence file reader and the licence check against a file written to License.licPath,
 * deleting the file in finally blocks so that later tests see none. The first test checks how the
 * file's lines are parsed into a dictionary. The second checks that Init reports different
 * failures for different bad files, that Verify does not return success, and that LicMan reports
 * each queried feature as unlicensed.
 */
using System.Collections.Generic;
using System.IO;
using ElviLio.Frame;
using Xunit;

namespace ElviLio.Tests
{
    /// <summary>
    /// The licence file check (License over LicenseCheckLib, whose stand-in refuses every licence)
    /// and the licence gate LicMan.
    /// </summary>
    public class LicenceFileTests
    {
        [Fact]
        public void TheLicenceFileIsReadAsAToolSignAndKeyValueLines()
        {
            try
            {
                // The first line is stored whole under ToolSign; later lines are split at '=' into
                // key and value, and lines with no '=' or no text are skipped.
                File.WriteAllLines(License.licPath, new[] { "SIGN=TOOL 1", "Customer=ACME", "EndDate=2030-6-15", "no entry", "", "a=b=c" });
                Dictionary<string, string> info = License.ReadLicFile();

                Assert.Equal("SIGN=TOOL 1", info["ToolSign"]);
                Assert.Equal("ACME", info["Customer"]);
                Assert.Equal("2030-6-15", info["EndDate"]);
                // With several '=' the value is the last part: "a=b=c" gives key a and value c.
                Assert.Equal("c", info["a"]);
                // Four entries: ToolSign, Customer, EndDate and a, because "no entry" and the
                // empty line add nothing.
                Assert.Equal(4, info.Count);
            }
            finally
            {
                File.Delete(License.licPath);
            }
            // Once the file is deleted, reading yields an empty dictionary instead of throwing.
            Assert.Empty(License.ReadLicFile());
        }

        [Fact]
        public void NoLicenceIsGrantedAndTheGateStaysClosed()
        {
            try
            {
                // InitCheckLicense and CheckLicense name the frame (WPF) in their signatures, so the
                // library is called here as they call it
                File.WriteAllLines(License.licPath, new[] { "SIGN", "Customer=ACME", "EndDate=2030-6-15" });
                // A sign line that can't be decrypted is reported as FileDecyptFailure.
                Assert.Equal(License.ImportState.FileDecyptFailure, (License.ImportState)License.Init(License.licPath, License.tempLicPath));
                File.WriteAllLines(License.licPath, new[] { "", "Customer=ACME" });
                // An empty sign line is reported as LicenseFileError, not as a decrypt failure.
                Assert.Equal(License.ImportState.LicenseFileError, (License.ImportState)License.Init(License.licPath, License.tempLicPath));
                // Verify takes product, version, MAC, user and feature, and any result other than
                // Success means the licence is refused.
                Assert.NotEqual((int)License.CheckState.Success, License.Verify("SView for Windows", "7.1.1", License.GetMacByWMI(), "用户名", "Animation"));

                // Calling Init directly leaves the static importState at NotImportLicFile.
                Assert.Equal(License.ImportState.NotImportLicFile, License.importState);
                // LicMan reports each queried feature as unlicensed, whether it is asked for by a
                // raw index or by a named constant.
                Assert.False(LicMan.GetLicenseState(3));
                Assert.False(LicMan.GetLicenseState(LicMan.Lic_Online));
                Assert.False(LicMan.GetLicenseState(6));
            }
            finally
            {
                File.Delete(License.licPath);
            }
        }
    }
}
