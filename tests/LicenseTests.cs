/*
 * Tests the licence helpers against real folders under the working directory, the Crestron console
 * and ethernet helpers, and the debug switch. The constructor creates the setup and key folders
 * and empties both, so no test sees files left by another. Console output is captured in one test,
 * and environment variables are set in another.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Crestron.SimplSharp;
using SOLNOTEC.License;
using Xunit;

public class LicenseTests
{
    const string folder = SOLNOTECLicenseFolders.cSetup;
    const string key = SOLNOTECLicenseFolders.cKey;

    public LicenseTests()
    {
        SOLNOTECLicenseFiles.ensureDirs();
        SOLNOTECLicenseFiles.clearFolder(folder);
        SOLNOTECLicenseFiles.clearFolder(key);
    }

    [Fact]
    public void Entry_names_are_cleaned_and_parsed_back()
    {
        // Keys are trimmed and upper-cased. When an id is given, the key "xyz" is expected to
        // become FILE, the id keeps only its letters and digits, and the version loses its leading
        // v.
        Assert.Equal("AB-12~SKU", SOLNOTECLicenseFiles.entryName("SKU", " ab-12 "));
        Assert.Equal("FILE~SKU~Id7", SOLNOTECLicenseFiles.entryName("SKU", "xyz", "I d-7!"));
        Assert.Equal("AB~SKU~ID~1.2.3", SOLNOTECLicenseFiles.entryName("SKU", "AB", "ID", "v1.2.3"));
        Assert.Equal("AB~" + SOLNOTECLicenseFolders.cSite, SOLNOTECLicenseFiles.siteName("AB"));

        // parse splits the name on "~" in key, sku, id, version order.
        SkuKey entry = SOLNOTECLicenseFiles.parse("AB~SKU~ID~1.2.3");
        Assert.Equal(new[] { "AB", "SKU", "ID", "1.2.3" }, new[] { entry.key, entry.sku, entry.id, entry.version });
        Assert.True(entry.isEntry);
        SkuKey plain = SOLNOTECLicenseFiles.parse("readme");
        Assert.False(plain.isEntry);
        Assert.Equal("readme", plain.sku);
    }

    [Fact]
    public void Flag_files_are_written_once_listed_found_and_removed()
    {
        // writeFlag leaves an existing file alone, so "installed" survives the second call, while
        // WriteAtomic overwrites it.
        SOLNOTECLicenseFiles.writeFlag(folder, "AB~SKU");
        File.WriteAllText(Path.Combine(folder, "AB~SKU"), "installed");
        SOLNOTECLicenseFiles.writeFlag(folder, "AB~SKU");
        Assert.Equal("installed", File.ReadAllText(Path.Combine(folder, "AB~SKU")));
        SOLNOTEC.Support.SOLNOTECFile.WriteAtomic(folder, "AB~SKU", "rewritten");
        Assert.Equal("rewritten", File.ReadAllText(Path.Combine(folder, "AB~SKU")));
        Assert.False(File.Exists(Path.Combine(folder, "AB~SKU.tmp")));
        SOLNOTECLicenseFiles.writeFlag(folder, "CD~OTHER~7");

        Assert.Equal(new[] { "OTHER:7", "SKU:" }, SOLNOTECLicenseFiles.list(folder).Select(k => k.sku + ":" + k.id).OrderBy(s => s));
        Assert.True(SOLNOTECLicenseFiles.flagExists(folder, "AB~SKU"));
        Assert.False(SOLNOTECLicenseFiles.flagExists(folder, "AB~NONE"));

        // A DEVELOPMENT file makes flagExists true for any name in that folder. isDevelopment
        // stays false until the same file is in the key folder.
        SOLNOTECLicenseFiles.writeFlag(folder, SOLNOTECLicenseFolders.cDevelopment);
        Assert.True(SOLNOTECLicenseFiles.flagExists(folder, "AB~NONE"));
        Assert.False(SOLNOTECLicenseFiles.isDevelopment());
        SOLNOTECLicenseFiles.writeFlag(key, SOLNOTECLicenseFolders.cDevelopment);
        Assert.True(SOLNOTECLicenseFiles.isDevelopment());

        SOLNOTECLicenseFiles.delete(folder, "AB~SKU");
        Assert.False(File.Exists(Path.Combine(folder, "AB~SKU")));
        SOLNOTECLicenseFiles.clearFolder(folder);
        Assert.Empty(SOLNOTECLicenseFiles.list(folder));
    }

    [Fact]
    public void Driver_version_is_read_from_the_assembly_resource()
    {
        // An assembly without the version resource, here the test assembly, gives an empty string.
        Assert.Equal("1.0.0.0", SOLNOTECLicenseFiles.driverVersion(typeof(SOLNOTECLicenseFiles).Assembly));
        Assert.Equal("", SOLNOTECLicenseFiles.driverVersion(typeof(LicenseTests).Assembly));
    }

    [Fact]
    public void Key_is_the_grouped_md5_of_dll_and_mac_in_any_case()
    {
        // The expected key hashes "DLL:MAC", upper-cased and encoded as UTF-16 little-endian, with
        // MD5. It keeps the first 28 of the 32 hex digits and joins seven groups of four with
        // dashes, so letter case in either input makes no difference.
        byte[] hash = MD5.HashData(Encoding.Unicode.GetBytes("MYDRIVER:00:1A:2B"));
        string hex = Convert.ToHexString(hash).Substring(0, 28);
        string expected = string.Join("-", Enumerable.Range(0, 7).Select(i => hex.Substring(i * 4, 4)));

        Assert.Equal(expected, SOLNOTECLicenseKey.getKey("MyDriver", "00:1a:2b"));
        Assert.Equal(expected, SOLNOTECLicenseKey.getKey("MYDRIVER", "00:1A:2B"));
        // MAC() is expected to return the helper's colon-joined hex pairs upper-cased.
        string mac = CrestronEthernetHelper.GetEthernetParameter(CrestronEthernetHelper.ETHERNET_PARAMETER_TO_GET.GET_MAC_ADDRESS, 0);
        Assert.Equal(mac.ToUpperInvariant(), SOLNOTECLicenseKey.MAC());
    }

    [Fact]
    public void Home_version_is_read_from_the_processor_once_it_answers()
    {
        // With no answer from the console command, atLeast(3, 12, true) is expected to be true.
        // Once PROGCOMMENTS holds a ProgramBuildVersion line, that version decides, so 3.12.0415
        // passes 3.12 but atLeast(3, 13, true) fails.
        Environment.SetEnvironmentVariable("PROGCOMMENTS", null);
        Assert.True(SOLNOTECHomeVersion.atLeast(3, 12, true));
        Environment.SetEnvironmentVariable("PROGCOMMENTS", "Program File: x\nProgramBuildVersion: 3.12.0415\n");
        Assert.Equal("3.12.0415", SOLNOTECHomeVersion.version());
        Assert.True(SOLNOTECHomeVersion.atLeast(3, 12));
        Assert.False(SOLNOTECHomeVersion.atLeast(3, 13, true));
    }

    [Fact]
    public void Debug_switch_logs_only_while_on()
    {
        StringWriter console = new StringWriter();
        Console.SetOut(console);
        // A switch created with true logs from the start, without Start being called.
        using (SOLNOTECDebugSwitch atStart = new SOLNOTECDebugSwitch(typeof(SOLNOTECDebugSwitch).Assembly, "M", true))
        {
            atStart.Log("first");
            Assert.Contains("first", console.ToString());
        }

        bool? changed = null;
        using (SOLNOTECDebugSwitch debug = new SOLNOTECDebugSwitch(typeof(SOLNOTECDebugSwitch).Assembly, "M", false))
        {
            debug.onChanged = on => changed = on;
            debug.Start();
            debug.Log("hidden");
            // A SOLNOTEC file in the key folder turns logging on, and deleting it turns logging
            // off. Each wait polls for onChanged up to 50 times at 100 ms, five seconds in all.
            SOLNOTECLicenseFiles.writeFlag(key, "SOLNOTEC");
            for (int i = 0; i < 50 && changed != true; i++) Thread.Sleep(100);
            Assert.True(changed);
            debug.Log("shown");
            SOLNOTECLicenseFiles.delete(key, "SOLNOTEC");
            for (int i = 0; i < 50 && changed != false; i++) Thread.Sleep(100);
            Assert.False(changed);
            debug.Log("hidden");
        }
        // Only the message logged while the switch is on reaches the captured console, expected as
        // "M Driver Version shown".
        Assert.DoesNotContain("hidden", console.ToString());
        Assert.Contains("M Driver Version shown", console.ToString());
    }
}
