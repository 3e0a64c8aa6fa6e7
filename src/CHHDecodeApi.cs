/*
 * Declares P/Invoke bindings to the native HHDecodeApi.dll scanner decoder, along with the enums
 * and the result struct its calls use. Each import binds to a decorated C++ export name, so the
 * entry-point string must match the native export exactly. Going by the names, a caller would
 * initialize with a MODULE_TYPE, adjust settings through the Set/Get pairs, trigger scans and read
 * a DECODE_RESULT, then deinitialize. No state is kept on the managed side.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

[module: DefaultCharSet( CharSet.Unicode )]

namespace HHDecodeApi.Net
{
	public class CHHDecodeApi
	{
		/// <summary>
		/// Members take implicit values counting up from 0 (UPCA is 0, UPCE is 1, and so on), so
		/// inserting or reordering members changes the numbers they stand for.
		/// </summary>
		public enum SYM_TYPE
		{
			DCD_SYM_UPCA,
			DCD_SYM_UPCE,
			DCD_SYM_UPCE1,
			DCD_SYM_EAN8,
			DCD_SYM_EAN13,
			DCD_SYM_CODE39,
			DCD_SYM_CODE32,
			DCD_SYM_CODABAR,
			DCD_SYM_CODE128,
			DCD_SYM_ISBT128,
			DCD_SYM_ISBT128CONCATENATED,
			DCD_SYM_CODE93,
			DCD_SYM_INTERLEAVED_2OF5,
			DCD_SYM_DISCRETE_2OF5,
			DCD_SYM_DISCRETE_2OF5IATA,
			DCD_SYM_CODE11,
			DCD_SYM_MSI,
			DCD_SYM_GS1_128,
			DCD_SYM_BOOKLAND_EAN,
			DCD_SYM_TRIOPTIC_CODE39,
			DCD_SYM_COUPON_CODE,
			DCD_SYM_GS1_DATABAR,
			DCD_SYM_GS1_DATABAR_LIMITED,
			DCD_SYM_GS1_DATABAR_EXPANDED,
			DCD_SYM_MATRIX_2OF5,
			DCD_SYM_UCC_COMPOSITE,
			DCD_SYM_TLC39,
			DCD_SYM_CHINESE_2OF5,
			DCD_SYM_KOREAN_3OF5,
			DCD_SYM_ISSN_EAN,
			DCD_SYM_PDF417,
			DCD_SYM_MACRO_PDF417,
			DCD_SYM_MICRO_PDF417,
			DCD_SYM_AZTEC,
			DCD_SYM_AZTEC_RUNE,
			DCD_SYM_DATAMATRIX,
			DCD_SYM_QR_CODE,
			DCD_SYM_MICROQR,
			DCD_SYM_MAXICODE,
			DCD_SYM_US_POSTNET,
			DCD_SYM_US_PLANET,
			DCD_SYM_JAPAN_POSTAL,
			DCD_SYM_UK_POSTAL,
			DCD_SYM_NETHERLANDSKIXCODE,
			DCD_SYM_AUSTRALIA_POST,
			DCD_SYM_USPS_4CB,
			DCD_SYM_UPU_FICS_POSTAL
		}
	
		/// <summary>
		/// This is the only member, and its value is fixed at 1, not 0; it is the kind of value
		/// HH_Decode_Init's int parameter takes.
		/// </summary>
		public enum MODULE_TYPE
		{
			DCD_MODULE_TYPE_NX8CAP2D = 1
		}
	
		/// <summary>
		/// Implicit values run 0, 1, 2, the range of uint values HH_Decode_SetResultType and
		/// HH_Decode_GetResultType carry.
		/// </summary>
		public enum RESULT_TYPE
		{
			DCD_RESULT_USERMSG,
			DCD_RESULT_KBDMSG,
			DCD_RESULT_COPYPASTE
		}

		/// <summary>
		/// With no explicit layout, fields are laid out in declaration order, so their order and
		/// sizes must not change. HH_Decode_GetResult takes a raw pointer, so a caller allocates
		/// Marshal.SizeOf of this struct in unmanaged memory, passes it, then reads it back with
		/// Marshal.PtrToStructure.
		/// </summary>
		public struct DECODE_RESULT
		{
			/// <summary>
			/// Under the Unicode default, this is an inline buffer of 260 two-byte characters, not
			/// a pointer.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr , SizeConst = 260)]
			public string tcDecodeValue;
			[MarshalAs(UnmanagedType.ByValTStr , SizeConst = 260)]
			public string tcSymName;
			public char tcSymId;
			public uint dwSymType;
			public uint dwDecodeLength;
			/// <summary>
			/// This buffer is inline and much larger, at 3900 characters, so it accounts for most
			/// of the struct's size.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr , SizeConst = 3900)]
			public string tcDecodeValueEx;
			public uint dwDecodeTimeMillisecond;
		}

		/// <summary>
		/// The bool return is marshaled as a 4-byte Win32 BOOL, matching the int (H) return in the
		/// decorated name.
		/// </summary>
		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_Init@@YAHH@Z")]
		public static extern bool HH_Decode_Init( int moduletype );

		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_DeInit@@YAHXZ")]
		public static extern bool HH_Decode_DeInit();
		
		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_SetFactoryDefault@@YAHXZ")]
		public static extern bool HH_Decode_SetFactoryDefault();

		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_SetScanTimeout@@YAHK@Z")]
		public static extern bool HH_Decode_SetScanTimeout( uint dwScanTimeout );
		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_GetScanTimeout@@YAHPAK@Z")]
		public static extern bool HH_Decode_GetScanTimeout( out uint dwScanTimeout );

		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_SetEnable@@YAHH@Z")]
		public static extern bool HH_Decode_SetEnable( bool enable );
		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_GetEnable@@YAHPAH@Z")]
		public static extern bool HH_Decode_GetEnable( out bool enable );

		/// <summary>
		/// The parameter is a window handle (HWND__ pointer in the decorated name), passed as an
		/// IntPtr.
		/// </summary>
		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_SetResultTarget@@YAHPAUHWND__@@@Z")]
		public static extern bool HH_Decode_SetResultTarget( IntPtr hResultTarget );
		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_GetResultTarget@@YAHPAPAUHWND__@@@Z")]
		public static extern bool HH_Decode_GetResultTarget( out IntPtr hResultTarget );
		
		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_SetResultType@@YAHK@Z")]
		public static extern bool HH_Decode_SetResultType( uint dwResultType );
		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_GetResultType@@YAHPAK@Z")]
		public static extern bool HH_Decode_GetResultType( out uint dwResultType );

		/// <summary>
		/// The native side writes into the caller's buffer at this pointer, which must be at least
		/// Marshal.SizeOf(DECODE_RESULT) bytes.
		/// </summary>
		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_GetResult@@YAHPAUDECODE_RESULT@@@Z")]
		public static extern bool HH_Decode_GetResult( IntPtr pDecodeResult );

		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_SetPrefix@@YAHPA_W@Z")]
		public static extern bool HH_Decode_SetPrefix( string tcPrefix );
		/// <summary>
		/// The native side writes into the StringBuilder's buffer, so its capacity must be set
		/// large enough beforehand; dwSize is passed by pointer and written back.
		/// </summary>
		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_GetPrefix@@YAHPA_WPAK@Z")]
		public static extern bool HH_Decode_GetPrefix( StringBuilder tcPrefix , out uint dwSize );
		
		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_SetSuffix@@YAHPA_W@Z")]
		public static extern bool HH_Decode_SetSuffix( string tcSuffix );
		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_GetSuffix@@YAHPA_WPAK@Z")]
		public static extern bool HH_Decode_GetSuffix( StringBuilder tcSuffix , out uint dwSize );
		
		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_SetBeepEnable@@YAHH@Z")]
		public static extern bool HH_Decode_SetBeepEnable( bool enable );
		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_GetBeepEnable@@YAHPAH@Z")]
		public static extern bool HH_Decode_GetBeepEnable( out bool enable );

		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_SetBeepSuccessFile@@YAHPA_W@Z")]
		public static extern bool HH_Decode_SetBeepSuccessFile( string tcBeepSuccessFile );
		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_GetBeepSuccessFile@@YAHPA_WPAK@Z")]
		public static extern bool HH_Decode_GetBeepSuccessFile( StringBuilder tcBeepSuccessFile , out uint dwSize );
		
		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_SetBeepFailFile@@YAHPA_W@Z")]
		public static extern bool HH_Decode_SetBeepFailFile( string tcBeepFailFile );
		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_GetBeepFailFile@@YAHPA_WPAK@Z")]
		public static extern bool HH_Decode_GetBeepFailFile( StringBuilder tcBeepFailFile , out uint dwSize );

		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_SymSetEnable@@YAHKH@Z")]
		public static extern bool HH_Decode_SymSetEnable( uint symIndex , bool enable );
		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_SymGetEnable@@YAHKPAH@Z")]
		public static extern bool HH_Decode_SymGetEnable( uint symIndex , out bool enable );

		/// <summary>
		/// No size is passed in, so the StringBuilder's capacity alone bounds what the native side
		/// may write.
		/// </summary>
		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_SymGetName@@YAHKPA_W@Z")]
		public static extern bool HH_Decode_SymGetName( uint symIndex , StringBuilder pName );

		/// <summary>
		/// The bool argument goes out as a 4-byte int, matching the H parameter in the decorated
		/// name.
		/// </summary>
		[DllImport("HHDecodeApi.dll", EntryPoint = "?HH_Decode_Trigger@@YAHH@Z")]
		public static extern bool HH_Decode_Trigger( bool start );
	}
}
