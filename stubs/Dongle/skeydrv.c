/*
 * Stand-in for the licence dongle driver skeydrv.dll (SmartKey), built as libskeydrv.so, which
 * Mono loads for [DllImport("skeydrv.dll")]. No dongle exists on this machine: every msclink call,
 * whatever its command, answers ST_NONE_KEY (-1) in the status field and changes nothing else, so
 * SendToKey.DeepPolling finds no key and the program runs in Client Mode. Nothing here can make a
 * key present. (HASP: SendToKey.Polling_Hasp has no driver call; the WMI USB-hub query throws
 * NotImplementedException under Mono, which ExistInterfaceUSB turns into "no device".)
 */
#include <stdint.h>

#pragma pack(push, 1)
/* Same layout as SKEYDRV.SKEY_DATA (Pack=1). */
typedef struct {
	int16_t lpt;
	int16_t command;
	uint8_t label[16];
	uint8_t password[16];
	uint8_t data[64];
	int16_t fail_counter;
	int16_t status;
	uint8_t ext_data[352];
} SKEY_DATA;
#pragma pack(pop)

#define ST_NONE_KEY (-1)

void msclink(SKEY_DATA *key)
{
	key->status = ST_NONE_KEY;
}
