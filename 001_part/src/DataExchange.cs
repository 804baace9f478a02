using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Posts MetricsManagerScript's requests to its URL. SendData goes out at once; SendQueueableData
/// waits in a queue that Update sends one request at a time, spaced by the owner's frame limits.
/// Once MetricsCrypto has agreed a key, the fields travel sealed with it (AES-GCM).
/// </summary>
public class DataExchange {
    private MetricsManagerScript owner;
    private List<Dictionary<string, string>> queue = new List<Dictionary<string, string>>();
    private bool sending = false;
    private int nextSendFrame = 0;

    private string session;
    private byte[] key;

    public DataExchange(MetricsManagerScript owner) {
        this.owner = owner;
    }

    /// <summary>
    /// Called by MetricsCrypto after the exchange; later requests carry only the session and the
    /// sealed payload.
    /// </summary>
    public void UseKey(string session, byte[] key) {
        this.session = session;
        this.key = key;
    }

    /// <summary>
    /// A reply that is not JSON of type T goes to the error callback, as does a failed request.
    /// </summary>
    public void SendData<T>(Dictionary<string, string> param, Action<T> callback, Action<string> errorCallback) where T : class {
        owner.StartCoroutine(Send(param, text => {
            T response = Json.Deserialize(text) as T;
            if(response == null) {
                if(errorCallback != null) {
                    errorCallback("Invalid response: " + text);
                }
                return;
            }
            if(callback != null) {
                callback(response);
            }
        }, errorCallback));
    }

    /// <summary>
    /// A full queue drops its oldest request.
    /// </summary>
    public void SendQueueableData(Dictionary<string, string> param) {
        if(queue.Count >= owner.maxQueueSize) {
            queue.RemoveAt(0);
        }
        queue.Add(param);
    }

    /// <summary>
    /// Sends the oldest queued request when the previous one is answered and its wait is over; a
    /// failed request goes back to the front and is retried after the error wait.
    /// </summary>
    public void Update() {
        if(sending || queue.Count == 0 || Time.frameCount < nextSendFrame) {
            return;
        }
        var param = queue[0];
        queue.RemoveAt(0);
        sending = true;
        nextSendFrame = Time.frameCount + owner.netQueryLimiterInFrames;
        owner.StartCoroutine(Send(param, text => {
            sending = false;
        }, error => {
            if(Debug.isDebugBuild) {
                Debug.LogWarning("Metrics request failed: " + error);
            }
            queue.Insert(0, param);
            sending = false;
            nextSendFrame = Time.frameCount + owner.netQueryErrorLimiterInFrames;
        }));
    }

    private IEnumerator Send(Dictionary<string, string> param, Action<string> done, Action<string> error) {
        var form = new WWWForm();
        if(key == null) {
            foreach(KeyValuePair<string, string> kvp in param) {
                form.AddField(kvp.Key, kvp.Value);
            }
        } else {
            form.AddField("session", session);
            form.AddField("payload", Seal(Json.Serialize(param)));
        }

        var www = new WWW(owner.URL, form);
        yield return www;

        if(!String.IsNullOrEmpty(www.error)) {
            if(error != null) {
                error(www.error);
            }
        } else {
            done(www.text);
        }
    }

    /// <summary>
    /// Base64 of nonce (12 bytes), tag (16 bytes) and cipher text.
    /// </summary>
    private string Seal(string text) {
        byte[] plain = Encoding.UTF8.GetBytes(text);
        byte[] sealedData = new byte[12 + 16 + plain.Length];
        RandomNumberGenerator.Fill(new Span<byte>(sealedData, 0, 12));
        using(var aes = new AesGcm(key, 16)) {
            aes.Encrypt(new ReadOnlySpan<byte>(sealedData, 0, 12), plain,
                        new Span<byte>(sealedData, 28, plain.Length), new Span<byte>(sealedData, 12, 16));
        }
        return Convert.ToBase64String(sealedData);
    }
}
