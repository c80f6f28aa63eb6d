/*
 * Stand-in: a plain stand-in of the Windows call SetDllDirectory, which DotNetKit makes before it loads
 * the host's Common library. DotNetKit.dll.config maps kernel32.dll to this libkernel32.so under Mono;
 * the folder is only kept, since Mono finds libCommon.so beside the assemblies by itself.
 */
#include <stdlib.h>
#include <string.h>

static char *dll_directory;

int SetDllDirectory(const char *path_name)
{
    free(dll_directory);
    dll_directory = path_name != NULL ? strdup(path_name) : NULL;
    return 1;
}
