//------------------------------------------------------------
// BlEncryptionXOR.cs
//
// XOR 암호화
//------------------------------------------------------------
using UnityEngine;

using System.Text;

//------------------------------------------------------------
// 키 : 1바이트, 0 ~ 255 의 값
//------------------------------------------------------------
public class BlEncryptionXOR 
{
	//------------------------------------------------------------
	//------------------------------------------------------------
	public static string Encrypt(string data, byte key)
	{
		// Encrypted bytes can hold any value from 0 to 255, so each becomes one char of the same
		// value rather than being decoded as UTF-8, which keeps every byte recoverable.
		return BytesToString( Encrypt(Encoding.UTF8.GetBytes(data), key) );
	}
	
	//------------------------------------------------------------
	//------------------------------------------------------------
	public static string Decrypt(string data, byte key)
	{
		// StringToBytes undoes that char-per-byte mapping before the XOR, and only the final
		// result is read as UTF-8.
		return Encoding.UTF8.GetString( Decrypt(StringToBytes(data), key ) );
	}
	
	//------------------------------------------------------------
	//
	// 같은 function 으로 암호화와 복호화를 동시에 처리
	//------------------------------------------------------------
	
	public static byte[] Encrypt(byte[] dataBytes, byte key)
	{
		// Changes the given array in place and returns that same array. XOR with one key twice
		// restores the input: 0x41 ^ 0x2A = 0x6B, and 0x6B ^ 0x2A = 0x41.
		for (int i = 0; i < dataBytes.Length; i++)
		{
			dataBytes[i] = (byte)(dataBytes[i] ^ key);
		}
		return dataBytes;
	}
	
	//------------------------------------------------------------
	//------------------------------------------------------------
	
	public static byte[] Decrypt(byte[] dataBytes, byte key)
	{
		// Decryption is the same XOR, so it just calls Encrypt.
		return Encrypt(dataBytes, key);
	}
	
	//------------------------------------------------------------
	// 바이트 하나를 문자 하나로 (0 ~ 255)
	//------------------------------------------------------------
	
	private static string BytesToString(byte[] bytes)
	{
		char[] chars = new char[bytes.Length];
		for (int i = 0; i < bytes.Length; i++)
		{
			chars[i] = (char)bytes[i];
		}
		return new string(chars);
	}
	
	private static byte[] StringToBytes(string text)
	{
		// Each char keeps only its low 8 bits; chars made by BytesToString are all below 256, so
		// nothing is lost for them.
		byte[] bytes = new byte[text.Length];
		for (int i = 0; i < text.Length; i++)
		{
			bytes[i] = (byte)text[i];
		}
		return bytes;
	}
}
