/*
 * Stand-in for hamcal32.dll, the Windows-only lookup library of the HamCall callsign database,
 * which can't be had here. It gives JS8MapV2 the one function that it calls.
 *
 * Its data is the text file hamcall.txt in the folder Path: one station a line, fields separated
 * by tabs, each CODE=value with CODE the decimal field marker (181 Callsign, 184 First Name, ...).
 * Path is a Windows folder: a leading drive is dropped and each '\' becomes '/', so "C:\ham0\" is
 * read as "ham0/" below the working directory.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

// Looks CallSign up, ignoring case; writes the record's fields in their order, each as its marker
// (the UTF-8 bytes of the code point) and its value, then a NUL. Returns 1 when found, 0 when the
// call is not in the file and -1 when the file can't be opened.
int LookupCallSign(const char *Path, const char *CallSign, int Length, char *buffer)
{
    char file[4096];
    char line[8192];
    FILE *data;
    int found = 0;

    buffer[0] = '\0';
    if (Path[0] != '\0' && Path[1] == ':')
    {
        Path += 2;
    }
    while (*Path == '\\' || *Path == '/')
    {
        Path++;
    }
    snprintf(file, sizeof file, "%s%shamcall.txt", Path, *Path ? "/" : "");
    for (char *c = file; *c; c++)
    {
        if (*c == '\\')
        {
            *c = '/';
        }
    }

    data = fopen(file, "r");
    if (data == NULL)
    {
        return -1;
    }
    while (!found && fgets(line, sizeof line, data) != NULL)
    {
        line[strcspn(line, "\r\n")] = '\0';

        // The first pass finds the 181 field and compares it with CallSign.
        for (char *field = line; *field; field += strcspn(field, "\t"), field += *field == '\t')
        {
            int size = strcspn(field, "\t");
            if (strncmp(field, "181=", 4) == 0 && size - 4 == (int) strlen(CallSign) && strncasecmp(field + 4, CallSign, size - 4) == 0)
            {
                found = 1;
            }
        }
    }
    fclose(data);
    if (!found)
    {
        return 0;
    }

    // The second pass writes each field of the found line.
    int used = 0;
    for (char *field = line; *field; field += strcspn(field, "\t"), field += *field == '\t')
    {
        int size = strcspn(field, "\t");
        char *value = memchr(field, '=', size);
        if (value == NULL)
        {
            continue;
        }
        int code = atoi(field);
        char marker[2] = { (char) code, 0 };
        int markerSize = 1;
        if (code >= 0x80)
        {
            marker[0] = (char) (0xC0 | (code >> 6));
            marker[1] = (char) (0x80 | (code & 0x3F));
            markerSize = 2;
        }
        value++;
        int valueSize = size - (int) (value - field);
        if (used + markerSize > Length)
        {
            break;
        }
        memcpy(buffer + used, marker, markerSize);
        used += markerSize;
        if (valueSize > Length - used)
        {
            valueSize = Length - used;
        }
        memcpy(buffer + used, value, valueSize);
        used += valueSize;
    }
    buffer[used] = '\0';
    return 1;
}
