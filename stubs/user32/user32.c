/*
 * Stand-in for the hotkey calls of Windows' user32.dll (RegisterHotKey, UnregisterHotKey), for
 * running the program under Mono on Linux. Catching global key presses is the host's and is not
 * rebuilt: each call only reports its arguments on standard error and answers success.
 */
#include <stdio.h>

int RegisterHotKey(void *hWnd, int id, unsigned int fsModifiers, unsigned int vk)
{
	fprintf(stderr, "RegisterHotKey id=%d modifiers=%u vk=%u\n", id, fsModifiers, vk);
	return 1;
}

int UnregisterHotKey(void *hWnd, int id)
{
	fprintf(stderr, "UnregisterHotKey id=%d\n", id);
	return 1;
}
