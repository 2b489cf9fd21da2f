/* Stand-in for kernel32's RtlMoveMemory, the one export the program calls, built as
   libkernel32.so next to the program on non-Windows builds, where Mono finds "kernel32" by that
   name. Mono hands a string over in UTF-8, where Japanese Windows hands it over in its ANSI code
   page, Shift-JIS (932): the string is converted back, then length bytes are copied. */
#include <iconv.h>
#include <stdlib.h>
#include <string.h>

void RtlMoveMemory(char *destination, char *source, int length)
{
	size_t in_left = strlen(source), out_left = in_left;
	char *ansi = calloc(in_left + 1, 1), *in = source, *out = ansi;
	iconv_t cd = iconv_open("CP932", "UTF-8");

	iconv(cd, &in, &in_left, &out, &out_left);
	iconv_close(cd);
	memset(destination, 0, length);
	memcpy(destination, ansi, (size_t)(out - ansi) < (size_t)length ? (size_t)(out - ansi) : (size_t)length);
	free(ansi);
}
