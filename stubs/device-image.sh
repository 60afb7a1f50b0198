#!/usr/bin/env bash
# Stand-in for the instrument: lays out a fresh device image. /FlashDisk/GTC holds the boot.dll
# stand-in (built from Device/boot.c), boot.data, the current application in boot_a, an empty
# boot_b, the host profile and App.InitialRegistry.exe; /FlashDisk/Boards.ini holds the two
# boards; Mono's registry gets HKLM\init (Launch40), HKLM\init\BootVars and HKCU\MUI (CurLang).
set -e
here=$(cd "$(dirname "$0")" && pwd)
gtc=/FlashDisk/GTC
rm -rf /FlashDisk /Temp/Update
mkdir -p $gtc/boot_a $gtc/boot_b $gtc/registry $gtc/userdata/Profiles
gcc -shared -fPIC -o $gtc/boot.dll "$here/Device/boot.c"
cp "$here/Bootloader/boot.data" $gtc/boot.data
cp "$here/Device/App.InitialRegistry.exe" $gtc/registry/
echo "stand-in application" > $gtc/boot_a/ATC.exe
printf '[General]\nSerialNumber=SN0001\nLanguage=en-US\nCurrentLanguage=en-US\n' > $gtc/userdata/Profiles/ATC.Host
printf '[Controller]\nHWVersion=CTRL V1.0\nFWVersion=CTRL V1.0.0\n[Electricity]\nHWVersion=MEAS V2.0\nFWVersion=MEAS V1.0.0\n' > /FlashDisk/Boards.ini

value() { printf '<values>\n<value name="%s"\ntype="%s">%s</value>\n</values>\n' "$@"; }
machine=${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine
user=$HOME/.mono/registry/CurrentUser
rm -rf $machine/init $machine/drivers $user/mui
mkdir -p $machine/init/bootvars $user/mui
value Launch40 string '\FlashDisk\GTC\Bootloader.exe' > $machine/init/values.xml
value CurLang int 1033 > $user/mui/values.xml
