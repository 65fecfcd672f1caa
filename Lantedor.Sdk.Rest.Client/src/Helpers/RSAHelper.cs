/*
 * Creates RSA key pairs and uses them to encrypt and decrypt short strings. Keys travel as Base64
 * of the UTF-8 XML that XmlSerializer produces for RSAParameters, so the output of GetKeys feeds
 * straight into Encrypt (public key) and Decrypt (private key).
 */
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace Lantedor.Sdk.Rest.Client.Helpers;

public class RSAHelper
{
    public static void GetKeys(int bit, out string publicKey, out string privateKey) 
    {
        using (var rsa = RSA.Create())
        {
            // The key is generated at this size when the parameters are first exported below, and
            // the size must be one the platform's RSA implementation accepts, such as 2048.
            rsa.KeySize = bit;
            RSAParameters keyPair = rsa.ExportParameters(true);
            // Exporting without private parameters keeps only Modulus and Exponent, which is all
            // Encrypt needs.
            RSAParameters publicKeyPair = rsa.ExportParameters(false);

            var publicSw = new StringWriter();
            var serializer = new XmlSerializer(typeof(RSAParameters));
            serializer.Serialize(publicSw, publicKeyPair);
            publicKey = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(publicSw.ToString()));

            var privateSw = new StringWriter();            
            serializer = new XmlSerializer(typeof(RSAParameters));
            serializer.Serialize(privateSw, keyPair);        
            privateKey = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(privateSw.ToString()));
        }
    }

    public static string Encrypt(string publicKey, string payload)
	{
		using (var rsa = RSA.Create())
		{
            byte[] barray = Convert.FromBase64String(publicKey);
            publicKey = System.Text.Encoding.UTF8.GetString(barray);
            StringReader pkSr = new StringReader(publicKey);
			var serializer = new XmlSerializer(typeof(RSAParameters));
			RSAParameters pkP = (RSAParameters)serializer.Deserialize(pkSr)!;
			rsa.ImportParameters(pkP);
			var encryptedText = System.Text.Encoding.UTF8.GetBytes(payload);
			// PKCS#1 v1.5 padding uses 11 bytes of the modulus, so a 2048-bit key can encrypt at
			// most 256 − 11 = 245 bytes of UTF-8 payload.
			var encryptedData = rsa.Encrypt(encryptedText, RSAEncryptionPadding.Pkcs1);
			return Convert.ToBase64String(encryptedData);
		}
	}

    public static string Decrypt(string privateKey, string payload)
	{
        byte[] payloadBytes = Convert.FromBase64String(payload);
        
        using (var rsa = RSA.Create())
		{
            byte[] barray = Convert.FromBase64String(privateKey);
            privateKey = System.Text.Encoding.UTF8.GetString(barray);
            StringReader sr = new StringReader(privateKey);
			var serializer = new XmlSerializer(typeof(RSAParameters));
			RSAParameters p = (RSAParameters)serializer.Deserialize(sr)!;
			rsa.ImportParameters(p);
			var decryptedData = rsa.Decrypt(payloadBytes, RSAEncryptionPadding.Pkcs1);
			return System.Text.Encoding.UTF8.GetString(decryptedData);
		}		
	}
}
