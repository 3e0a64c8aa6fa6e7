/*
 * Stand-in for HHDecodeApi.dll, the scanner's decode API, which exists only on the device. It keeps
 * one scanner's settings; with no imager, a scan reads scan.txt: "<SYM_TYPE index> <data>". Functions
 * are named for their exports, '?' and '@' as '_'; exports.py writes the real names in.
 */
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <time.h>

#define MAX_STRING 260
#define SYM_COUNT 47

typedef uint16_t WCHAR;

typedef struct
{
	WCHAR tcDecodeValue[ MAX_STRING ] , tcSymName[ MAX_STRING ] , tcSymId;
	uint32_t dwSymType , dwDecodeLength;
	WCHAR tcDecodeValueEx[ 3900 ];
	uint32_t dwDecodeTimeMillisecond;
} DECODE_RESULT;

static const char *symNames[ SYM_COUNT ] = { "UPC-A" , "UPC-E" , "UPC-E1" , "EAN-8" , "EAN-13" , "Code 39" ,
	"Code 32" , "Codabar" , "Code 128" , "ISBT 128" , "ISBT 128 Concatenated" , "Code 93" , "Interleaved 2 of 5" ,
	"Discrete 2 of 5" , "Discrete 2 of 5 IATA" , "Code 11" , "MSI" , "GS1-128" , "Bookland EAN" , "Trioptic Code 39" ,
	"Coupon Code" , "GS1 DataBar" , "GS1 DataBar Limited" , "GS1 DataBar Expanded" , "Matrix 2 of 5" ,
	"UCC Composite" , "TLC39" , "Chinese 2 of 5" , "Korean 3 of 5" , "ISSN EAN" , "PDF417" , "MacroPDF417" ,
	"MicroPDF417" , "Aztec" , "Aztec Rune" , "Data Matrix" , "QR Code" , "MicroQR" , "MaxiCode" , "US Postnet" ,
	"US Planet" , "Japan Postal" , "UK Postal" , "Netherlands KIX Code" , "Australia Post" , "USPS 4CB" ,
	"UPU FICS Postal" };

static int opened , enable , beepEnable , symEnable[ SYM_COUNT ] , decoded;
static uint32_t scanTimeout , resultType;
static void *resultTarget;
static WCHAR prefix[ MAX_STRING ] , suffix[ MAX_STRING ] , beepSuccessFile[ MAX_STRING ] , beepFailFile[ MAX_STRING ];
static DECODE_RESULT last;

/* Appends w (UTF-16), or else a (ASCII), to v[ n ]; max counts the NUL. */
static size_t Append( WCHAR *v , size_t n , size_t max , const WCHAR *w , const char *a )
{
	while ( ( w ? *w : *a ) && n + 1 < max )
		v[ n++ ] = w ? *w++ : (unsigned char)*a++;
	v[ n ] = 0;
	return n;
}

static int SetString( WCHAR *value , const WCHAR *s )
{
	size_t n = 0;
	while ( s[ n ] && n < MAX_STRING )
		n++;
	if ( !opened || n == MAX_STRING )
		return 0;
	Append( value , 0 , MAX_STRING , s , NULL );
	return 1;
}

#define SETTING( set , get , type , value , valid ) \
	int set( type x ) { if ( !opened || !( valid ) ) return 0; value = x; return 1; } \
	int get( type *x ) { if ( !opened ) return 0; *x = value; return 1; }

SETTING( _HH_Decode_SetScanTimeout__YAHK_Z , _HH_Decode_GetScanTimeout__YAHPAK_Z , uint32_t , scanTimeout , 1 )
SETTING( _HH_Decode_SetEnable__YAHH_Z , _HH_Decode_GetEnable__YAHPAH_Z , int , enable , 1 )
SETTING( _HH_Decode_SetResultTarget__YAHPAUHWND_____Z , _HH_Decode_GetResultTarget__YAHPAPAUHWND_____Z , void * , resultTarget , 1 )
SETTING( _HH_Decode_SetResultType__YAHK_Z , _HH_Decode_GetResultType__YAHPAK_Z , uint32_t , resultType , x <= 2 )
SETTING( _HH_Decode_SetBeepEnable__YAHH_Z , _HH_Decode_GetBeepEnable__YAHPAH_Z , int , beepEnable , 1 )

#define STRING( set , get , value ) \
	int set( const WCHAR *s ) { return SetString( value , s ); } \
	int get( WCHAR *s , uint32_t *dwSize ) { if ( !opened ) return 0; *dwSize = Append( s , 0 , MAX_STRING , value , NULL ); return 1; }

STRING( _HH_Decode_SetPrefix__YAHPA_W_Z , _HH_Decode_GetPrefix__YAHPA_WPAK_Z , prefix )
STRING( _HH_Decode_SetSuffix__YAHPA_W_Z , _HH_Decode_GetSuffix__YAHPA_WPAK_Z , suffix )
STRING( _HH_Decode_SetBeepSuccessFile__YAHPA_W_Z , _HH_Decode_GetBeepSuccessFile__YAHPA_WPAK_Z , beepSuccessFile )
STRING( _HH_Decode_SetBeepFailFile__YAHPA_W_Z , _HH_Decode_GetBeepFailFile__YAHPA_WPAK_Z , beepFailFile )

int _HH_Decode_SetFactoryDefault__YAHXZ( void )
{
	if ( !opened )
		return 0;
	enable = beepEnable = 1;
	for ( int i = 0; i < SYM_COUNT; i++ )
		symEnable[ i ] = 1;
	scanTimeout = 5000;
	resultType = 0;
	resultTarget = NULL;
	prefix[ 0 ] = suffix[ 0 ] = beepSuccessFile[ 0 ] = beepFailFile[ 0 ] = 0;
	return 1;
}

int _HH_Decode_Init__YAHH_Z( int moduletype )
{
	if ( moduletype != 1 )
		return 0;
	opened = 1;
	decoded = 0;
	return _HH_Decode_SetFactoryDefault__YAHXZ();
}

int _HH_Decode_DeInit__YAHXZ( void )
{
	int was = opened;
	opened = 0;
	return was;
}

#define SYM( name , parameter , work ) \
	int name( uint32_t symIndex , parameter ) { if ( !opened || symIndex >= SYM_COUNT ) return 0; work; return 1; }

SYM( _HH_Decode_SymSetEnable__YAHKH_Z , int enable , symEnable[ symIndex ] = enable )
SYM( _HH_Decode_SymGetEnable__YAHKPAH_Z , int *enable , *enable = symEnable[ symIndex ] )
SYM( _HH_Decode_SymGetName__YAHKPA_W_Z , WCHAR *pName , Append( pName , 0 , MAX_STRING , NULL , symNames[ symIndex ] ) )

int _HH_Decode_Trigger__YAHH_Z( int start )
{
	struct timespec begin , end;
	char line[ 4000 ] = "";
	int index , data = 0;
	FILE *f;
	if ( !opened || ( start && !enable ) )
		return 0;
	if ( !start )
		return 1;
	clock_gettime( CLOCK_MONOTONIC , &begin );
	decoded = 0;
	if ( ( f = fopen( "scan.txt" , "r" ) ) )
	{
		if ( fgets( line , sizeof line , f ) )
			line[ strcspn( line , "\r\n" ) ] = 0;
		fclose( f );
	}
	if ( sscanf( line , "%d%n" , &index , &data ) < 1 || index < 0 || index >= SYM_COUNT || !symEnable[ index ] )
		return 1;
	memset( &last , 0 , sizeof last );
	size_t n = Append( last.tcDecodeValueEx , 0 , 3900 , prefix , NULL );
	n = Append( last.tcDecodeValueEx , n , 3900 , NULL , line + data + ( line[ data ] == ' ' ) );
	last.dwDecodeLength = Append( last.tcDecodeValueEx , n , 3900 , suffix , NULL );
	Append( last.tcDecodeValue , 0 , MAX_STRING , last.tcDecodeValueEx , NULL );
	Append( last.tcSymName , 0 , MAX_STRING , NULL , symNames[ index ] );
	last.tcSymId = 'A' + index;
	last.dwSymType = index;
	clock_gettime( CLOCK_MONOTONIC , &end );
	last.dwDecodeTimeMillisecond = ( end.tv_sec - begin.tv_sec ) * 1000 + ( end.tv_nsec - begin.tv_nsec ) / 1000000;
	decoded = 1;
	return 1;
}

int _HH_Decode_GetResult__YAHPAUDECODE_RESULT___Z( DECODE_RESULT *pDecodeResult )
{
	if ( !opened || !decoded )
		return 0;
	*pDecodeResult = last;
	return 1;
}
