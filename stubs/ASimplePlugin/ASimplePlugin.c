/* Stand-in of the native macOS alert plugin "ASimplePlugin": prints the alert that would show
   (title, message, buttons and the icon's byte count) and answers 1, the default button. */
#include <stdio.h>

static int show(const char *title, const char *msg, const char *b1, const char *b2, const char *b3, int size)
{
	printf("alert: %s | %s | [%s]", title, msg, b1);
	if (b2) printf(" [%s]", b2);
	if (b3) printf(" [%s]", b3);
	printf(" | icon %d bytes\n", size);
	fflush(stdout);
	return 1;
}

int alertBoxWithOneButton(const char *title, const char *msg, const char *b1, const unsigned char *img, int size)
{
	return show(title, msg, b1, NULL, NULL, img ? size : 0);
}

int alertBoxWithTwoButtons(const char *title, const char *msg, const char *b1, const char *b2, const unsigned char *img, int size)
{
	return show(title, msg, b1, b2, NULL, img ? size : 0);
}

int alertBoxWithThreeButtons(const char *title, const char *msg, const char *b1, const char *b2, const char *b3, const unsigned char *img, int size)
{
	return show(title, msg, b1, b2, b3, img ? size : 0);
}
