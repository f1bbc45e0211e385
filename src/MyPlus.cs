/*
 * Installs a process-wide server-certificate check for .NET web requests that accepts a
 * certificate only when SSL reported no policy errors. It also keeps the first instance as a
 * static Instance.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using System.Net.Security;

public class MyPlus : MonoBehaviour
{
    public static MyPlus Instance;
   
    void Awake()
    {
        if (null == Instance)
        {
            Instance = this;
        }
    }

    public static bool Validator(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate,
        System.Security.Cryptography.X509Certificates.X509Chain chain, SslPolicyErrors policyErrors)
    {
        // Any name mismatch, chain error or missing certificate leads to rejection.
        return policyErrors == SslPolicyErrors.None;
    }

    public static void Instate()
    {
        // Replaces the callback for every ServicePointManager connection in the process, not just
        // one request.
        System.Net.ServicePointManager.ServerCertificateValidationCallback = Validator;
    }
}
