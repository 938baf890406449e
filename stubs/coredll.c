/* Stand-in for the Pocket PC's sound device: coredll.dll's PlaySound.
 * It plays nothing; it only says on stderr which sound it was asked for.
 * Mono loads it as libcoredll.so from the folder of BattleField.exe. */
#include <stdio.h>

int PlaySound(const char *sound, void *module, unsigned flags)
{
	if (sound == NULL)
		fprintf(stderr, "PlaySound: stopped\n");
	else
		fprintf(stderr, "PlaySound: %s\n", sound);
	return 1;
}
