/*
 * Provides symmetric string and byte encryption helpers: a byte-wise XOR, AES-256 in CBC mode with
 * PKCS7 padding, and a password-derived Rijndael pair. The static Encrypt256/Decrypt256 overloads
 * pass every key through MakeKeyValid so it always yields exactly the byte count that KeySize
 * implies, then share one cipher setup; their string overloads wrap the byte overloads with UTF-8
 * and base64. AESEncrypt128 and AESDecrypt128 are instance methods and must derive the same key,
 * IV and salt from the same password to round-trip.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography; //for Rijndael

//------------------------------------------------------------
// BlEncryptionAES
//
// Rijndael 암호화(AES 암호화)
// 		크기	 키 형태
// 		128 	016바이트 
// 		192 	024바이트 
// 		256 	032바이트 
//------------------------------------------------------------
public class BlEncryptionAES
{
	//------------------------------------------------------------	
	//
	// 256bit	- 키크기 : 32 바이트 사용
	public static int KeySize()		{ return 256; }
	
	// Rijndael 알고리즘을 사용하여 사이며화 한다. 
	//		가능한 키 크기는 128, 192 또는 256 bits only
	//		블록 크기는 항상 128비트
	// 		패딩은 PKCS#7 규격, 나머지 부분에 대해 패딩을 추가 한다. 16바이트 조각으로
	// 		참고: http://www.cryptopp.com/wiki/Rijndael
	//------------------------------------------------------------	
	// key가 키 크기(32바이트)보다 짧으면 뒤에 "a"를 붙혀 채워 주고, 길다면 그 크기만큼 잘라 준다.
	private static string MakeKeyValid( string key )
	{
		// 256 bits / 8 = 32 bytes, the byte length Cipher.Key needs.
		int keyLength = KeySize() / 8;

		if (Encoding.UTF8.GetByteCount(key) > keyLength)
		{
			// Cutting to 32 characters is only a first pass; with multi-byte UTF-8 characters, 20
			// characters of 3 bytes each still make 60 bytes.
			key = key.Substring(0, Math.Min(key.Length, keyLength));
			while (Encoding.UTF8.GetByteCount(key) > keyLength)
			{
				// Drops one character per pass so no character is split; in that 60-byte case it
				// stops at 10 characters, or 30 bytes.
				key = key.Substring(0, key.Length - 1);
			}
		}

		// Grows the key until it reaches 32 UTF-8 bytes, so a short key such as "abc" (3 bytes) is
		// extended rather than rejected.
		for ( ; Encoding.UTF8.GetByteCount(key) < keyLength; key = key.Append("a"))
		{  
		}

		return key;
	}

	//------------------------------------------------------------ 
	public static string EncryptDataWithXorByte(string data , byte key )
	{
		byte[] bStr = Encoding.UTF8.GetBytes(data);
		
		for( int i = 0 ; i < bStr.Length ; i++ )
		{
			// XOR with the same key byte reverses itself, so applying the same byte again restores
			// the original value.
			bStr[i] = ((byte)( bStr[i] ^ key ));
		}
		
		// Returns the XORed bytes as text rather than base64; to undo it, a caller must recover
		// the bytes with this same encoding before XORing.
		return Encoding.GetEncoding(28591).GetString(bStr);
	}
	
	
	//------------------------------------------------------------ 
	// Input : 암호화 할 문자열
	//------------------------------------------------------------ 
	public static string Encrypt256( string Input , string key )
	{
		byte[] bytes = Encrypt256( Encoding.UTF8.GetBytes(Input), key );
		// Base64 keeps the binary ciphertext printable; 16 cipher bytes become 24 characters.
		return Convert.ToBase64String(bytes);
	}

	//------------------------------------------------------------ 
	//------------------------------------------------------------ 		
	public static byte[] Encrypt256( byte[] Input, string key )
	{
		RijndaelManaged Cipher = new RijndaelManaged();
		key = MakeKeyValid(key);

		Cipher.KeySize = KeySize();
		Cipher.BlockSize = 128;
		Cipher.Mode = CipherMode.CBC;
		Cipher.Padding = PaddingMode.PKCS7;

		Cipher.Key = Encoding.UTF8.GetBytes(key);
		// Decrypt256 must use the same 16-byte IV, or the first block decrypts wrongly.
		Cipher.IV = new byte[16];

		ICryptoTransform Transform = Cipher.CreateEncryptor(Cipher.Key, Cipher.IV);

		byte[] Output = null;

		using( MemoryStream ms = new MemoryStream() )
		{
			using( CryptoStream cs 
				= new CryptoStream(ms, Transform, CryptoStreamMode.Write) )
			{
				//Encrypt and write to MemoryStream
				cs.Write(Input, 0, Input.Length);
			}
				
			// Read only after the CryptoStream is disposed, since disposing writes the final PKCS7
			// block; a 10-byte input yields 16 bytes, and a 16-byte input yields 32.
			Output = ms.ToArray();
		}
		return Output;
	}
	
	//------------------------------------------------------------ 
	// Input : 복호화할 문자열
	//------------------------------------------------------------ 		
	public static string Decrypt256( string Input , string key )
	{
		// FromBase64String sits outside the try in the byte overload, so malformed base64 throws
		// here rather than returning null.
		byte[] bytes = Decrypt256( Convert.FromBase64String(Input), key );
		if( bytes == null ) return null;

		return Encoding.UTF8.GetString( bytes );
	}
	//------------------------------------------------------------ 
	//------------------------------------------------------------ 
	public static byte[] Decrypt256( byte[] Input , string key )
	{
		RijndaelManaged Cipher = new RijndaelManaged();
		key = MakeKeyValid(key);

		Cipher.KeySize = KeySize();
		Cipher.BlockSize = 128;
		Cipher.Mode = CipherMode.CBC;
		Cipher.Padding = PaddingMode.PKCS7;
		Cipher.Key = Encoding.UTF8.GetBytes(key);
		Cipher.IV = new byte[16];

		ICryptoTransform Transform = Cipher.CreateDecryptor();

		byte[] Output = null;

		try
		{
			using( MemoryStream ms = new MemoryStream() )
			{
				using( CryptoStream cs = new CryptoStream(ms, Transform, CryptoStreamMode.Write) )
				{
					//Decrypt and write to MemoryStream
					cs.Write(Input, 0, Input.Length);
				}

				Output = ms.ToArray();
			}
		}
		catch (Exception e)
		{
			// A wrong key or bad padding lands here, and the method returns null instead of
			// throwing.
			Debug.Log("Exception : " + e.Message );
		}

		return Output;
	}
	
	
	
	// AES 128로 암호화
	public string AESEncrypt128( string Input , string key )
	{
		RijndaelManaged RijndaelCipher = new RijndaelManaged();
		
		byte[] PlainText = System.Text.Encoding.Unicode.GetBytes(Input);
		// The salt is the ASCII digits of the key's character count, so "secret" gives "6";
		// decryption rebuilds it the same way.
		byte[] Salt = Encoding.ASCII.GetBytes(key.Length.ToString());
		
		System.Security.Cryptography.Rfc2898DeriveBytes SecretKey 
			= new System.Security.Cryptography.Rfc2898DeriveBytes(key, Salt);
		
		ICryptoTransform Encryptor 
			= RijndaelCipher.CreateEncryptor( SecretKey.GetBytes(32), SecretKey.GetBytes(16) );
		
		MemoryStream memoryStream = new MemoryStream();
		CryptoStream cryptoStream =new CryptoStream(
			memoryStream, Encryptor, CryptoStreamMode.Write );
		
		cryptoStream.Write( PlainText, 0, PlainText.Length );
		
		// Writes the padded last block; without it, ToArray would miss the trailing ciphertext.
		cryptoStream.FlushFinalBlock();
		
		byte[] CipherBytes = memoryStream.ToArray();
		
		memoryStream.Close();
		cryptoStream.Close();
		
		string CipherText = Convert.ToBase64String( CipherBytes );
		
		return CipherText;
	}
	
	// AES 128로 복호화
	public string AESDecrypt128( string Input , string key )
	{
		RijndaelManaged RijndaelCipher = new RijndaelManaged();
		
		byte[] EncryptedData = Convert.FromBase64String( Input );
		byte[] Salt = Encoding.ASCII.GetBytes(key.Length.ToString());
		
		System.Security.Cryptography.Rfc2898DeriveBytes SecretKey 
			= new System.Security.Cryptography.Rfc2898DeriveBytes(key, Salt);
		
		ICryptoTransform Decryptor 
			= RijndaelCipher.CreateDecryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));
		
		MemoryStream memoryStream = new MemoryStream(EncryptedData);
		CryptoStream cryptoStream = new CryptoStream(
			memoryStream, Decryptor, CryptoStreamMode.Read);
		
		// Padding only adds bytes, so the ciphertext length is an upper bound on the plaintext.
		byte[] PlainText = new byte[EncryptedData.Length];
		
		int DecryptedCount = cryptoStream.Read(PlainText, 0, PlainText.Length);
		
		memoryStream.Close();
		cryptoStream.Close();
		
		// Decodes only DecryptedCount bytes as UTF-16, matching the Unicode encoding used in
		// AESEncrypt128.
		string Text = System.Text.Encoding.Unicode.GetString( PlainText, 0, DecryptedCount );
		
		return Text;
	}
}
