/*
 * Keeps values in PlayerPrefs as text. A value is written as JSON of every instance field, private
 * ones included, except those marked [NonSerialized]; properties are not written, but the backing
 * fields of auto-properties are. Once EnableEncryption has run, the JSON is AES-encrypted with the
 * given key and IV and kept as Base64. A missing key reads back as the default given.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

public static class DataSerializer
{
    static byte[] encryptionKey;
    static byte[] encryptionIV;

    static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
    {
        ContractResolver = new FieldContractResolver(),
        ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
        // Lists that a constructor fills are replaced, not appended to.
        ObjectCreationHandling = ObjectCreationHandling.Replace,
    };

    public static void EnableEncryption(string key, string iv)
    {
        encryptionKey = Encoding.UTF8.GetBytes(key);
        encryptionIV = Encoding.UTF8.GetBytes(iv);
    }

    public static T GetData<T>(string key, T defaultValue = default(T))
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }

        string text = PlayerPrefs.GetString(key);
        if (encryptionKey != null)
        {
            text = Decrypt(text);
        }

        return JsonConvert.DeserializeObject<T>(text, Settings);
    }

    public static void SetData<T>(string key, T value, bool save)
    {
        string text = JsonConvert.SerializeObject(value, Settings);
        if (encryptionKey != null)
        {
            text = Encrypt(text);
        }

        PlayerPrefs.SetString(key, text);

        if (save)
        {
            PlayerPrefs.Save();
        }
    }

    static string Encrypt(string text)
    {
        using (Aes aes = Aes.Create())
        using (ICryptoTransform encryptor = aes.CreateEncryptor(encryptionKey, encryptionIV))
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
        }
    }

    static string Decrypt(string text)
    {
        using (Aes aes = Aes.Create())
        using (ICryptoTransform decryptor = aes.CreateDecryptor(encryptionKey, encryptionIV))
        {
            byte[] bytes = Convert.FromBase64String(text);
            return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 0, bytes.Length));
        }
    }

    /// <summary>
    /// Serializes an object's instance fields, public or not, skipping [NonSerialized] ones.
    /// </summary>
    class FieldContractResolver : DefaultContractResolver
    {
        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            var properties = new List<JsonProperty>();
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.IsDefined(typeof(NonSerializedAttribute), false))
                {
                    continue;
                }

                JsonProperty property = CreateProperty(field, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                properties.Add(property);
            }

            return properties;
        }
    }
}
