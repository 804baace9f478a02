using System;
using System.Collections.Generic;
using System.Security.Cryptography;

/// <summary>
/// Agrees a session key with the metrics server by elliptic-curve Diffie-Hellman (P-256): both
/// sides send their public key, and the key is the SHA-256 of the shared secret. DataExchange
/// then seals the requests with it.
/// </summary>
public class MetricsCrypto {
    private DataExchange dataEx;

    public MetricsCrypto(DataExchange dataEx) {
        this.dataEx = dataEx;
    }

    /// <summary>
    /// The server answers with its public key and a session id; a failed request or a reply
    /// without them calls errorCallback and leaves the requests unsealed.
    /// </summary>
    public void ExchangeKeys(Action callback, Action<string> errorCallback) {
        var own = ECDiffieHellman.Create(ECCurve.NamedCurves.nistP256);
        var param = new Dictionary<string, string> {
            {"action", "exchangeKeys"},
            {"key", Convert.ToBase64String(own.PublicKey.ExportSubjectPublicKeyInfo())}
        };

        dataEx.SendData<Dictionary<string, object>>(param, response => {
            string session;
            byte[] key;
            try {
                using(var other = ECDiffieHellman.Create()) {
                    int bytesRead;
                    other.ImportSubjectPublicKeyInfo(Convert.FromBase64String((string) response["key"]), out bytesRead);
                    key = own.DeriveKeyFromHash(other.PublicKey, HashAlgorithmName.SHA256);
                }
                session = (string) response["session"];
            } catch(Exception e) {
                if(errorCallback != null) {
                    errorCallback("Key exchange failed: " + e.Message);
                }
                return;
            } finally {
                own.Dispose();
            }
            dataEx.UseKey(session, key);
            if(callback != null) {
                callback();
            }
        }, error => {
            own.Dispose();
            if(errorCallback != null) {
                errorCallback(error);
            }
        });
    }
}
