/* Stand-in for the device's native A/B boot library (boot.dll): the six entry points the
 * updater calls, over a boot.data text file of this stand-in's own, one value a line: the
 * startup file name, the current slot, then the slot names. The backup slot is the other one. */
#include <stdio.h>
#include <string.h>

static char path[260];
static char startup[64];
static char names[2][16];
static unsigned int current;

int LoadBootData(const char *file)
{
    FILE *f;
    char *c;
    strncpy(path, file, sizeof(path) - 1);
    for (c = path; *c; c++) if (*c == '\\') *c = '/';
    f = fopen(path, "r");
    if (!f) return -1;
    if (fscanf(f, "%63s %u %15s %15s", startup, &current, names[0], names[1]) != 4) current = 0;
    fclose(f);
    return 0;
}

static int copy(char *target, const char *source, int size)
{
    if (size <= 0) return -1;
    strncpy(target, source, size - 1);
    target[size - 1] = 0;
    return 0;
}

int GetSlotName(unsigned int slot, char *name, int size)
{
    return slot > 1 ? -1 : copy(name, names[slot], size);
}

int GetStartupFileName(char *name, int size)
{
    return copy(name, startup, size);
}

unsigned int GetCurrentSlot(void)
{
    return current;
}

unsigned int GetBackupSlot(void)
{
    return 1 - current;
}

int SetActiveBootSlot(unsigned int slot)
{
    FILE *f;
    if (slot > 1 || !(f = fopen(path, "w"))) return -1;
    current = slot;
    fprintf(f, "%s\n%u\n%s\n%s\n", startup, current, names[0], names[1]);
    fclose(f);
    return 0;
}
