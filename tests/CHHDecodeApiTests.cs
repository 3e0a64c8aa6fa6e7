/*
 * Tests the decode API's settings getters and setters, scanning and symbology controls. xUnit
 * makes a new instance for each fact, so the constructor's Init and Dispose's DeInit bracket every
 * test with a freshly opened scanner. Scan writes scan.txt, which the tests treat as scanned input
 * in the form of a symbology number, a space and the value. It then wraps Trigger and GetResult,
 * returning null when nothing decoded.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;
using static HHDecodeApi.Net.CHHDecodeApi;

namespace HHDecodeApi.Net.Tests
{
	/// <summary>
	/// One test a job, through CHHDecodeApi on the HHDecodeApi.dll stand-in, which holds one scanner.
	/// </summary>
	public class CHHDecodeApiTests : IDisposable
	{
		const uint Code128 = (uint)SYM_TYPE.DCD_SYM_CODE128;
		/// <summary>
		/// Shared output buffer for the string getters; 260 chars matches the prefix length the
		/// setter refuses. Readers slice it with the returned size.
		/// </summary>
		StringBuilder buffer = new StringBuilder( 260 );
		uint size;
		bool enable;

		public CHHDecodeApiTests()
		{
			Assert.True( HH_Decode_Init( (int)MODULE_TYPE.DCD_MODULE_TYPE_NX8CAP2D ) );
		}

		public void Dispose()
		{
			HH_Decode_DeInit();
		}

		/// <summary>
		/// Scans with scan.txt holding line (none when null); null when nothing was decoded.
		/// </summary>
		static DECODE_RESULT? Scan( string line )
		{
			// Clears any file left by an earlier scan, so a null line really means no input;
			// File.Delete does not throw when the file is absent.
			File.Delete( "scan.txt" );
			if ( line != null )
				File.WriteAllText( "scan.txt" , line );
			Assert.True( HH_Decode_Trigger( true ) );
			IntPtr pDecodeResult = Marshal.AllocHGlobal( Marshal.SizeOf( typeof( DECODE_RESULT ) ) );
			// The struct is read only when GetResult succeeds; otherwise the nullable stays empty.
			DECODE_RESULT? result = HH_Decode_GetResult( pDecodeResult ) ? Marshal.PtrToStructure<DECODE_RESULT>( pDecodeResult ) : null;
			Marshal.FreeHGlobal( pDecodeResult );
			Assert.True( HH_Decode_Trigger( false ) );
			return result;
		}

		[Fact]
		public void InitRefusesOtherModulesFactoryDefaultRestoresAndDeInitCloses()
		{
			// Module type 2 is refused, leaving the scanner opened by the constructor in place.
			Assert.False( HH_Decode_Init( 2 ) );
			HH_Decode_GetScanTimeout( out uint timeout );
			HH_Decode_SetScanTimeout( timeout + 1 );
			HH_Decode_SetPrefix( "AB" );
			// Restores the changed timeout and clears the prefix, shown by a returned size of 0.
			HH_Decode_SetFactoryDefault();
			HH_Decode_GetScanTimeout( out uint restored );
			Assert.Equal( timeout , restored );
			Assert.True( HH_Decode_GetPrefix( buffer , out size ) );
			Assert.Equal( 0u , size );
			Assert.True( HH_Decode_DeInit() );
			// Getters fail once closed; Dispose calls DeInit again without checking its result.
			Assert.False( HH_Decode_GetScanTimeout( out timeout ) );
		}

		[Fact]
		public void ScanSettingsReadBackAndDecodingOffRefusesTrigger()
		{
			HH_Decode_SetScanTimeout( 1234 );
			HH_Decode_GetScanTimeout( out uint timeout );
			Assert.Equal( 1234u , timeout );
			HH_Decode_SetEnable( false );
			Assert.True( HH_Decode_GetEnable( out enable ) && !enable );
			// With decoding off, pressing the trigger is refused.
			Assert.False( HH_Decode_Trigger( true ) );
		}

		[Fact]
		public void ResultTargetAndTypeReadBackAndUnknownTypeIsRefused()
		{
			HH_Decode_SetResultTarget( new IntPtr( 0x1234 ) );
			HH_Decode_GetResultTarget( out IntPtr target );
			Assert.Equal( new IntPtr( 0x1234 ) , target );
			HH_Decode_SetResultType( (uint)RESULT_TYPE.DCD_RESULT_KBDMSG );
			// One past the last RESULT_TYPE value is refused and leaves KBDMSG set.
			Assert.False( HH_Decode_SetResultType( (uint)RESULT_TYPE.DCD_RESULT_COPYPASTE + 1 ) );
			HH_Decode_GetResultType( out uint type );
			Assert.Equal( (uint)RESULT_TYPE.DCD_RESULT_KBDMSG , type );
		}

		[Fact]
		public void ScanGivesEveryResultFieldAndNothingWithoutScanFile()
		{
			// The uint concatenates as its decimal digits; the trailing newline is not in the
			// value, so the length is 7.
			DECODE_RESULT result = Scan( Code128 + " ABC-123\n" ).Value;
			Assert.Equal( "ABC-123" , result.tcDecodeValue );
			Assert.Equal( "Code 128" , result.tcSymName );
			// The symbology ID is the char 'A' offset by the symbology number.
			Assert.Equal( 'A' + Code128 , result.tcSymId );
			Assert.Equal( Code128 , result.dwSymType );
			Assert.Equal( 7u , result.dwDecodeLength );
			Assert.Equal( "ABC-123" , result.tcDecodeValueEx );
			Assert.Null( Scan( null ) );
		}

		[Fact]
		public void PrefixAndSuffixReadBackAndFrameTheValue()
		{
			HH_Decode_SetPrefix( "AB" );
			HH_Decode_SetSuffix( "YZ" );
			// A 260-char prefix is refused and leaves "AB" in place.
			Assert.False( HH_Decode_SetPrefix( new string( 'x' , 260 ) ) );
			Assert.Equal( "AB" , HH_Decode_GetPrefix( buffer , out size ) ? buffer.ToString( 0 , (int)size ) : null );
			Assert.Equal( "YZ" , HH_Decode_GetSuffix( buffer , out size ) ? buffer.ToString( 0 , (int)size ) : null );
			// The extended value is prefix, value, suffix: "AB" + "ABC-123" + "YZ".
			Assert.Equal( "ABABC-123YZ" , Scan( Code128 + " ABC-123" ).Value.tcDecodeValueEx );
		}

		[Fact]
		public void BeepSettingsReadBack()
		{
			HH_Decode_SetBeepEnable( false );
			Assert.True( HH_Decode_GetBeepEnable( out enable ) && !enable );
			HH_Decode_SetBeepSuccessFile( "ok.wav" );
			HH_Decode_SetBeepFailFile( "fail.wav" );
			Assert.Equal( "ok.wav" , HH_Decode_GetBeepSuccessFile( buffer , out size ) ? buffer.ToString( 0 , (int)size ) : null );
			Assert.Equal( "fail.wav" , HH_Decode_GetBeepFailFile( buffer , out size ) ? buffer.ToString( 0 , (int)size ) : null );
		}

		[Fact]
		public void SymbologyOffIsNotDecodedAndNamesAreRead()
		{
			HH_Decode_SymSetEnable( Code128 , false );
			Assert.True( HH_Decode_SymGetEnable( Code128 , out enable ) && !enable );
			// A disabled symbology yields no result even with matching input.
			Assert.Null( Scan( Code128 + " ABC-123" ) );
			Assert.True( HH_Decode_SymGetName( Code128 , buffer ) );
			Assert.Equal( "Code 128" , buffer.ToString() );
			// Symbology number 47 has no name, so the call fails.
			Assert.False( HH_Decode_SymGetName( 47 , buffer ) );
		}
	}
}
