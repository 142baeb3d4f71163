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
		return Encoding.UTF8.GetString( Encrypt(Encoding.UTF8.GetBytes(data), key) );
	}
	
	//------------------------------------------------------------
	//------------------------------------------------------------
	public static string Decrypt(string data, byte key)
	{
		return Encoding.UTF8.GetString( Decrypt(Encoding.UTF8.GetBytes(data), key ) );
	}
	
	//------------------------------------------------------------
	//
	// 같은 function 으로 암호화와 복호화를 동시에 처리
	//------------------------------------------------------------
	
	public static byte[] Encrypt(byte[] dataBytes, byte key)
	{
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
		return Encrypt(dataBytes, key);
	}
}
