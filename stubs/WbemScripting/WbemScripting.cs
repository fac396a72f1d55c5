// Stand-in for WMI's scripting objects (WbemScripting), which need COM and Windows.
// Built beside SIDDecode.exe on other systems only; Interaction.CreateObject finds the locator by its ProgId.
// It answers Win32_SID look-ups through SecurityIdentifier.Translate, which knows the well-known SIDs.
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text.RegularExpressions;

namespace WbemScripting;

[ProgId("WbemScripting.SWbemLocator")]
public class SWbemLocator
{
    public SWbemServices ConnectServer(string server, string namespaceName)
    {
        return new SWbemServices();
    }
}

public class SWbemServices
{
    public Win32_SID Get(string objectPath)
    {
        Match path = Regex.Match(objectPath, @"^(\w+)\.SID='(.*)'$");
        if (!path.Success || path.Groups[1].Value != "Win32_SID")
        {
            throw new ArgumentException("Not a Win32_SID object path: " + objectPath);
        }
        string sid = Regex.Replace(path.Groups[2].Value, @"\\(.)", "$1");
        string account = new SecurityIdentifier(sid).Translate(typeof(NTAccount)).Value;
        int slash = account.IndexOf('\\');
        return new Win32_SID(account.Substring(slash + 1), slash < 0 ? "" : account.Substring(0, slash));
    }
}

public class Win32_SID
{
    public Win32_SID(string accountName, string referencedDomainName)
    {
        AccountName = accountName;
        ReferencedDomainName = referencedDomainName;
    }

    public string AccountName { get; }

    public string ReferencedDomainName { get; }
}
