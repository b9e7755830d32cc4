using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Password based authenticated encryption of text. The key is derived from the password with
/// PBKDF2 and a random salt; the text is sealed with AES-GCM under a random nonce. The result is
/// Base64 of [non-secret payload][salt][nonce][tag][cipher text], so a text changed anywhere fails
/// to decrypt.
/// </summary>
public static class Encryption
{
	private const int kSaltSize = 16;
	private const int kNonceSize = 12;
	private const int kTagSize = 16;
	private const int kKeySize = 32;
	private const int kIterations = 10000;

	/// <summary>
	/// Returns Base64 text; each call uses a new salt and nonce, so the same message never
	/// encrypts to the same text twice.
	/// </summary>
	public static string SimpleEncryptWithPassword(string secretMessage, string password)
	{
		var plain = Encoding.UTF8.GetBytes(secretMessage);
		var salt = RandomNumberGenerator.GetBytes(kSaltSize);
		var nonce = RandomNumberGenerator.GetBytes(kNonceSize);
		var tag = new byte[kTagSize];
		var cipher = new byte[plain.Length];

		var key = DeriveKey(password, salt);
		using (var aes = new AesGcm(key, kTagSize))
		{
			aes.Encrypt(nonce, plain, cipher, tag);
		}

		var result = new byte[kSaltSize + kNonceSize + kTagSize + cipher.Length];
		Buffer.BlockCopy(salt, 0, result, 0, kSaltSize);
		Buffer.BlockCopy(nonce, 0, result, kSaltSize, kNonceSize);
		Buffer.BlockCopy(tag, 0, result, kSaltSize + kNonceSize, kTagSize);
		Buffer.BlockCopy(cipher, 0, result, kSaltSize + kNonceSize + kTagSize, cipher.Length);

		return Convert.ToBase64String(result);
	}

	/// <summary>
	/// The first nonSecretPayloadLength bytes are an unencrypted header that is checked with the
	/// rest. Returns null, never throws, when the text is not Base64, too short, encrypted under
	/// another password or altered.
	/// </summary>
	public static string SimpleDecryptWithPassword(string encryptedMessage, string password, int nonSecretPayloadLength)
	{
		byte[] data;
		try
		{
			data = Convert.FromBase64String(encryptedMessage);
		}
		catch (FormatException)
		{
			return null;
		}

		var headerSize = nonSecretPayloadLength + kSaltSize + kNonceSize + kTagSize;
		if (nonSecretPayloadLength < 0 || data.Length < headerSize)
		{
			return null;
		}

		var nonSecret = new byte[nonSecretPayloadLength];
		var salt = new byte[kSaltSize];
		var nonce = new byte[kNonceSize];
		var tag = new byte[kTagSize];
		var cipher = new byte[data.Length - headerSize];
		var plain = new byte[cipher.Length];

		Buffer.BlockCopy(data, 0, nonSecret, 0, nonSecretPayloadLength);
		Buffer.BlockCopy(data, nonSecretPayloadLength, salt, 0, kSaltSize);
		Buffer.BlockCopy(data, nonSecretPayloadLength + kSaltSize, nonce, 0, kNonceSize);
		Buffer.BlockCopy(data, nonSecretPayloadLength + kSaltSize + kNonceSize, tag, 0, kTagSize);
		Buffer.BlockCopy(data, headerSize, cipher, 0, cipher.Length);

		var key = DeriveKey(password, salt);
		try
		{
			using (var aes = new AesGcm(key, kTagSize))
			{
				aes.Decrypt(nonce, cipher, tag, plain, nonSecret);
			}
		}
		catch (CryptographicException)
		{
			return null;
		}

		return Encoding.UTF8.GetString(plain);
	}

	private static byte[] DeriveKey(string password, byte[] salt)
	{
		return Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password), salt, kIterations, HashAlgorithmName.SHA256, kKeySize);
	}
}
