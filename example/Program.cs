/*
 * Opens the scanner for one module type, holds the trigger down for one scan, and copies the
 * result from unmanaged memory into a DECODE_RESULT. It then releases the trigger and closes the
 * scanner. The exit code is 0 only when a result was read; an open failure returns 1 at once, with
 * no DeInit.
 */
using System;
using System.Runtime.InteropServices;
using HHDecodeApi.Net;

namespace Example
{
	/// <summary>
	/// Opens the scanner, scans once and prints the barcode with its symbology's name.
	/// </summary>
	public class Program
	{
		static int Main()
		{
			if ( !CHHDecodeApi.HH_Decode_Init( (int)CHHDecodeApi.MODULE_TYPE.DCD_MODULE_TYPE_NX8CAP2D ) )
			{
				Console.WriteLine( "The scanner could not be opened." );
				return 1;
			}
			CHHDecodeApi.HH_Decode_Trigger( true );
			// The block is sized from the managed layout of DECODE_RESULT, so GetResult can fill
			// it and PtrToStructure can read it back.
			IntPtr pDecodeResult = Marshal.AllocHGlobal( Marshal.SizeOf( typeof( CHHDecodeApi.DECODE_RESULT ) ) );
			// Starts as failure so that the no-decode branch needs no assignment.
			int exitCode = 1;
			if ( CHHDecodeApi.HH_Decode_GetResult( pDecodeResult ) )
			{
				CHHDecodeApi.DECODE_RESULT result = Marshal.PtrToStructure<CHHDecodeApi.DECODE_RESULT>( pDecodeResult );
				Console.WriteLine( result.tcSymName + ": " + result.tcDecodeValueEx );
				exitCode = 0;
			}
			else
			{
				Console.WriteLine( "Nothing was decoded." );
			}
			// Freed after PtrToStructure has read the block, and before the trigger is released.
			Marshal.FreeHGlobal( pDecodeResult );
			CHHDecodeApi.HH_Decode_Trigger( false );
			CHHDecodeApi.HH_Decode_DeInit();
			return exitCode;
		}
	}
}
