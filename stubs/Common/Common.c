/*
 * Stand-in: a plain stand-in of the host application's native Common library, not the host itself. It
 * gives a fixed version and a fixed application data folder, which holds a %VARIABLE% for the caller to
 * expand. Built into libCommon.so beside the assemblies (stubs/Host.targets).
 */
#include <stdlib.h>
#include <string.h>

const char *unx_get_version_label_text(void)
{
    return "21.0";
}

const char *unx_get_version_number_text(void)
{
    return "21.0.0.0";
}

/* The caller's runtime frees the returned text, so it comes from malloc. */
char *unx_get_full_ts_appdata_folder_text(void)
{
    return strdup("%HOME%/tsappdata/21.0");
}
