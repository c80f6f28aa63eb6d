/*
 * Stand-in: a plain stand-in of the host application's native library, not the host itself. It gives
 * fixed applied values, one set per material type, for the entry points that the public calls of
 * Tekla.Structures.Dialog.Data reach.
 * Built into libteklastructures_application.so beside the assemblies (stubs/Host.targets); the struct
 * layouts agree with stubs/Tekla.Structures/ModelInternal.cs.
 */
#include <string.h>

enum { STEEL = 0, CONCRETE = 1 };
enum { COLUMN = 3, PAD_FOOTING = 4 };

typedef struct { char Name[80]; char Profile[80]; char Material[80]; int Class; } dotPart_t;
typedef struct { char Grade[80]; char Size[80]; int Class; } dotRebarGroup_t;

static void copy(char *target, const char *value)
{
    strncpy(target, value, 79);
    target[79] = '\0';
}

int dotExportSelectPartAppliedAttributes(dotPart_t *part, int materialType)
{
    switch (materialType)
    {
    case STEEL:
        copy(part->Profile, "HEA300");
        copy(part->Material, "S355J2");
        part->Class = 3;
        break;
    case CONCRETE:
        copy(part->Profile, "400*400");
        copy(part->Material, "C30/37");
        part->Class = 8;
        break;
    default:
        return 0;
    }

    copy(part->Name, materialType == STEEL ? "STEEL PART" : "CONCRETE PART");
    return 1;
}

int dotExportSelectColumnAppliedLevels(int beamType, int materialType, double *bottomLevel, double *topLevel)
{
    if (materialType != STEEL && materialType != CONCRETE)
    {
        return 0;
    }

    if (beamType == PAD_FOOTING)
    {
        *bottomLevel = materialType == STEEL ? -600.0 : -800.0;
        *topLevel = 0.0;
    }
    else
    {
        *bottomLevel = 0.0;
        *topLevel = materialType == STEEL ? 3000.0 : 3600.0;
    }

    return 1;
}

int dotExportSelectRebarGroupAppliedAttributes(dotRebarGroup_t *rebarGroup)
{
    copy(rebarGroup->Grade, "B500B");
    copy(rebarGroup->Size, "16");
    rebarGroup->Class = 2;
    return 1;
}
