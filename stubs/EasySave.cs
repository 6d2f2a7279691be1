// Stand-in for the EasySave plug-in: saves and loads a string in a file under
// Application.persistentDataPath, as plain UTF-8 text, or, with encryption on, encrypted with
// AES-GCM under a key made from the password. The file then holds the 12-byte nonce, the 16-byte
// tag and the ciphertext, as raw bytes. Whether a file is encrypted is not detected: a file saved
// with encryption on must be loaded with it on, and with the same password (a wrong one throws
// a CryptographicException).
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class EasySave {
	public static bool encryptionOn = false;
	public static string encryptionPassword = "";

	const int NonceSize = 12;
	const int TagSize = 16;
	const int Iterations = 10000;
	static readonly byte[] Salt = Encoding.UTF8.GetBytes("EasySave stand-in salt");

	public static void saveString(string text, string fileName) {
		string path = PathOf(fileName);
		string folder = Path.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(folder)) {
			Directory.CreateDirectory(folder);
		}
		byte[] plain = Encoding.UTF8.GetBytes(text ?? string.Empty);
		if (!encryptionOn) {
			File.WriteAllBytes(path, plain);
			return;
		}
		byte[] nonce = RandomNumberGenerator.GetBytes(NonceSize);
		byte[] tag = new byte[TagSize];
		byte[] cipher = new byte[plain.Length];
		using (AesGcm aes = new AesGcm(Key(), TagSize)) {
			aes.Encrypt(nonce, plain, cipher, tag);
		}
		byte[] file = new byte[NonceSize + TagSize + cipher.Length];
		nonce.CopyTo(file, 0);
		tag.CopyTo(file, NonceSize);
		cipher.CopyTo(file, NonceSize + TagSize);
		File.WriteAllBytes(path, file);
	}

	// A missing file reads as an empty string.
	public static string loadString(string fileName) {
		string path = PathOf(fileName);
		if (!File.Exists(path)) {
			return string.Empty;
		}
		byte[] file = File.ReadAllBytes(path);
		if (!encryptionOn) {
			return Encoding.UTF8.GetString(file);
		}
		if (file.Length < NonceSize + TagSize) {
			throw new CryptographicException("EasySave: " + fileName + " is too short to be an encrypted save.");
		}
		byte[] nonce = new byte[NonceSize];
		byte[] tag = new byte[TagSize];
		byte[] cipher = new byte[file.Length - NonceSize - TagSize];
		System.Array.Copy(file, 0, nonce, 0, NonceSize);
		System.Array.Copy(file, NonceSize, tag, 0, TagSize);
		System.Array.Copy(file, NonceSize + TagSize, cipher, 0, cipher.Length);
		byte[] plain = new byte[cipher.Length];
		using (AesGcm aes = new AesGcm(Key(), TagSize)) {
			aes.Decrypt(nonce, cipher, tag, plain);
		}
		return Encoding.UTF8.GetString(plain);
	}

	static string PathOf(string fileName) {
		return Application.persistentDataPath + "/" + fileName;
	}

	// A 256-bit key from the current password.
	static byte[] Key() {
		byte[] password = Encoding.UTF8.GetBytes(encryptionPassword ?? string.Empty);
		return Rfc2898DeriveBytes.Pbkdf2(password, Salt, Iterations, HashAlgorithmName.SHA256, 32);
	}
}
