/*
 * Converts a byte image to and from S-record text, and builds and checks checksummed records
 * inside a flash image. The text has one S0 header holding a 32-bit target code, S3 lines of up to
 * 16 data bytes, and a closing S5 line that counts the S3 lines. For the three Piccolo targets,
 * the bytes of each 16-bit word are swapped on both encode and decode. Addresses advance by half
 * the data byte count, so they count 16-bit words. EncodeRecord builds records in the layout
 * ValidateFlash walks: a 4-byte Compiler.Adler32 value, the signature, the length, the content,
 * and zero padding to a multiple of 4.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace LorriLix
{
	class FlashData
	{
		// Defines which flash block is to be programmed
		// 1: Flash, 2: OTP, 4: Persistent (Piccolo only)
		public const UInt16 targetPiccoloFlash = 0x0001;
		public const UInt16 targetPiccoloOTP = 0x0002;
		public const UInt16 targetPiccoloFactory = 0x0004;

		// Defines the signatures for the different data sections
		public const UInt16 VarStoreSignature = 0xAA01;
		public const UInt16 ProgStoreSignature = 0xAA51;
		public const UInt16 ModeAndSafetySignature = 0xA51A;
		public const UInt16 IoConfigSignature = 0xA501;
		public const UInt16 EncCompSignature = 0xA353;
		public const UInt16 RevisionSignature = 0xAA55;
		public const UInt16 ConfigSignature = 0xA5AA;
		public const UInt16 SafetySignature = 0xA53A;
		public const UInt16 AnalogConfigSignature = 0xA10A;
		public const UInt16 ExtAnalogConfigSignature = 0xA105;

		// Encode and decode S19 file formats
		public static string EncodeS19(byte[] Binary, uint Target, uint StartAddress)
		{
			StringBuilder Result = new StringBuilder(1024 * 20);
			int i = 0;
			UInt16 nBlocks = 0;

			// Big Endian flash memory on 2803x requires swapping file contents
			bool BigEndian = (Target == targetPiccoloFlash) ||
							 (Target == targetPiccoloOTP) ||
							 (Target == targetPiccoloFactory);
			// Always use big endian addresses
			uint CurrentAddress = StartAddress;

			// S0 Header
			byte[] length = BitConverter.GetBytes(Target);
			// The S0 checksum starts from the count byte 5, and the target bytes are written most
			// significant first. For Target 1 this gives "S00500000001" and checksum ~6&0xFF = F9.
			int TmpCS = 5;
			Result.Append("S005");
			for (int j = 3; j >= 0; j--)
			{
				TmpCS += length[j];
				Result.Append(length[j].ToString("X2"));
			}
			Result.Append((~TmpCS & (0xFF)).ToString("X2"));
			Result.AppendLine();

			while (i < Binary.Length)
			{
				// Write S3 lines
				// Compute length
				int MaxLength = Binary.Length - i;
				// The count byte covers the data, 4 address bytes and 1 checksum byte, so a full
				// line has count 16 + 5 = 0x15.
				if (MaxLength > 16) MaxLength = 16;
				Result.Append("S3");
				TmpCS = MaxLength + 5;
				Result.Append((MaxLength + 5).ToString("X2"));
				byte[] CurrentAddressArray = BitConverter.GetBytes(CurrentAddress);
				for (int k = 3; k >= 0; k--)
				{
					TmpCS += CurrentAddressArray[k];
					Result.Append(CurrentAddressArray[k].ToString("X2"));
				}
				for (int j = 0; j < MaxLength; j++)
				{
					int SwappedIndex = i + j;
					// XOR with 1 reads indexes 0,1,2,3 as 1,0,3,2, which swaps the two bytes of
					// each word.
					if (BigEndian) SwappedIndex = SwappedIndex ^ 1;
					TmpCS += Binary[SwappedIndex];
					Result.Append(Binary[SwappedIndex].ToString("X2"));
				}
				Result.Append((~TmpCS & (0xFF)).ToString("X2"));
				Result.AppendLine();

				i += MaxLength;
				// Sixteen bytes advance the address by 8 words, for example from 0x3F0000 to
				// 0x3F0008.
				CurrentAddress += (uint)(MaxLength / 2);
				nBlocks += 1;
			}

			// S5 block with number of data blocks
			byte[] S5Param = BitConverter.GetBytes(nBlocks);
			// The S3 line count is written high byte first, and 3 is the S5 count byte.
			Result.Append("S503");
			Result.Append(S5Param[1].ToString("X2"));
			Result.Append(S5Param[0].ToString("X2"));
			Result.Append((~((3 + S5Param[1] + S5Param[0])) & 0xFF).ToString("X2"));
			Result.AppendLine();

			return Result.ToString();
		}

		public static byte[] DecodeS19(string[] S19, out uint Target, out uint StartAddr)
		{
			// Any parse failure, including a bad hex digit or a substring past the end of a line,
			// ends in the same "Wrong file format" exception.
			try
			{
				List<byte> Result = new List<byte>();
				byte tmpByte;
				int i, j, k;
				// big or little endian coding
				bool BigEndian;
				// running address and inital address in blocks
				int RefAddress = -1;
				int StartAddress = -1;
				if (S19[0].Substring(0, 4) != "S005") throw new Exception();

				// Validate checksum
				int CS = 5;
				UInt32 tmp = 0;
				for (j = 0; j < 4; j++)
				{
					// The target code is rebuilt most significant byte first, in the order
					// EncodeS19 writes it.
					tmpByte = Convert.ToByte(S19[0].Substring(4 + j * 2, 2), 16);
					CS += tmpByte;
					tmp = tmp * 256 + tmpByte;
				}
				tmpByte = Convert.ToByte(S19[0].Substring(12, 2), 16);
				if ((~CS & 0xFF) != tmpByte) throw new Exception();

				BigEndian = (tmp == targetPiccoloFlash) ||
							(tmp == targetPiccoloOTP) ||
							(tmp == targetPiccoloFactory);

				// Parse S3 block
				for (i = 1; i < S19.Length - 1; i++)
				{
					if (S19[i].Substring(0, 2) != "S3") throw new Exception();

					int len = Convert.ToByte(S19[i].Substring(2, 2), 16);
					// After "S3" and the count, the line must hold exactly count bytes as hex
					// characters.
					if (2 * len != S19[i].Length - 4) throw new Exception();

					// Check checksum
					CS = len;
					// The first S3 address becomes StartAddr, and each later line must start
					// exactly where the previous line ended in words.
					int TmpAddress = 0;
					for (j = 0; j < 4; j++)
					{
						tmpByte = Convert.ToByte(S19[i].Substring(4 + j * 2, 2), 16);
						CS += tmpByte;
						TmpAddress = TmpAddress * 256 + tmpByte;
					}

					// We have to use the right start address
					if (StartAddress == -1)
						RefAddress = StartAddress = TmpAddress;
					else
						if (RefAddress != TmpAddress) throw new Exception();

					for (j = 0; j < len - 5; j++)
					{
						k = 12 + j * 2;
						// XOR with 2 swaps adjacent two-character hex pairs, so positions 12 and
						// 14 trade places, undoing the encoder's byte swap.
						if (BigEndian) k ^= 2;
						tmpByte = Convert.ToByte(S19[i].Substring(k, 2), 16);
						CS += tmpByte;
						Result.Add(tmpByte);
					}
					// The checksum sits after the count, address and data characters, at position
					// 2 + 2 * len.
					tmpByte = Convert.ToByte(S19[i].Substring(2 + len * 2, 2), 16);
					if ((~CS & 0xFF) != tmpByte) throw new Exception();

					RefAddress += (len - 5) / 2;
				}

				// Parse S5 block
				if (S19[i].Substring(0, 4) != "S503") throw new Exception();
				// The loop leaves i at the last line, which must be the S5 line, and its count
				// must equal the number of lines between the header and that line.
				int len2 = Convert.ToByte(S19[i].Substring(4, 2), 16) * 256 +
						   Convert.ToByte(S19[i].Substring(6, 2), 16);
				if (len2 != S19.Length - 2) throw new Exception();
				// Masking makes (3 + high + len2) agree with EncodeS19's (3 + high + low), because
				// len2 and low share their low 8 bits.
				if ((~(3 + (len2 >> 8) + len2) & 0xFF) !=
					Convert.ToByte(S19[i].Substring(8, 2), 16)) throw new Exception();

				Target = tmp;
				StartAddr = (uint)StartAddress;
				return Result.ToArray();
			}
			catch (Exception)
			{
				throw new Exception("Wrong file format");
			}
		}

		public static byte[] EncodeRecord(byte[] Content, UInt16 Signature)
		{
			UInt16 RecordLen = (UInt16)(Content.Length + 8);
			// Rounds up to a multiple of 4: 5 content bytes give RecordLen 13 and TotalLength 16,
			// and the extra bytes stay zero.
			UInt16 TotalLength = (UInt16)(RecordLen + 3 & 0xFFFC); // Align to 32 bit
			byte[] Result = new byte[TotalLength];
			Buffer.BlockCopy(BitConverter.GetBytes(Signature), 0, Result, 4, 2);
			Buffer.BlockCopy(BitConverter.GetBytes(RecordLen), 0, Result, 6, 2);
			Buffer.BlockCopy(Content, 0, Result, 8, Content.Length);
			// The checksum covers the signature, the length and the content from offset 4, but not
			// the padding.
			uint CRC = Compiler.Adler32(Result, 4, RecordLen - 4);
			Buffer.BlockCopy(BitConverter.GetBytes(CRC), 0, Result, 0, 4);
			return Result;
		}

		// Validate binary, see if all checksums are OK
		public static bool ValidateFlash(byte[] Flash)
		{
			int Len = Flash.Length, i = 0;
			while (i < Len)
			{
				UInt32 CRC = BitConverter.ToUInt32(Flash, i + 0);
				UInt16 Signature = BitConverter.ToUInt16(Flash, i + 4);
				UInt16 RecordLen = BitConverter.ToUInt16(Flash, i + 6);
				// A header with both fields 0xFFFF ends the walk as valid.
				if ((Signature == 0xFFFF) && (RecordLen == 0xFFFF)) return true;
				if (CRC != Compiler.Adler32(Flash, i + 4, RecordLen - 4)) return false;
				// Increment address: Align to 32 bit
				i += ((RecordLen + 3) & 0xFFFC);
			}
			// Without that marker, the image is valid only if the padded records end exactly at
			// its last byte.
			return (i == Len);
		}
	}
}
