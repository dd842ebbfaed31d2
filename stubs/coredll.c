/*
 * Stand-in for Windows CE's coredll.dll, which no machine here has. It is built as libcoredll.so,
 * which Mono loads for [DllImport("coredll.dll")]. It holds only what ImageLibEx calls:
 * GetDC(0) and ReleaseDC for the screen, BitBlt from the screen into a Graphics, and ExtractIconEx
 * for an .ico file. The screen is the X display's root window. Under Mono the HDC that
 * Graphics.GetHdc() hands out is the GDI+ graphics handle itself, and an HICON is a GDI+ bitmap.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <iconv.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>

typedef void *GpHandle;
typedef int GpStatus;
#define PixelFormat32bppARGB 0x26200A

extern GpStatus GdipReleaseDC(GpHandle graphics, void *hdc);
extern GpStatus GdipGetDC(GpHandle graphics, void **hdc);
extern GpStatus GdipCreateBitmapFromScan0(int width, int height, int stride, int format, uint8_t *scan0, GpHandle *bitmap);
extern GpStatus GdipCreateBitmapFromFile(const uint16_t *filename, GpHandle *bitmap);
extern GpStatus GdipDrawImageRectI(GpHandle graphics, GpHandle image, int x, int y, int width, int height);
extern GpStatus GdipDisposeImage(GpHandle image);

/* The screen DC is the X display connection. */
void *GetDC(void *hwnd)
{
	return XOpenDisplay(NULL);
}

void *ReleaseDC(void *hwnd, void *hdc)
{
	if (hdc != NULL)
		XCloseDisplay((Display *)hdc);
	return (void *)1;
}

/* Copies a rectangle of the screen into the destination graphics at (x, y). Only copying is done,
 * whatever the raster operation, and the part that lies off the screen is left out. */
int BitBlt(void *hdcDest, int x, int y, int width, int height, void *hdcSrc, int xSrc, int ySrc, uint32_t rop)
{
	Display *dpy = (Display *)hdcSrc;
	XWindowAttributes root;
	XImage *img;
	GpHandle bmp;
	void *hdc;
	int ok = 0;

	if (dpy == NULL)
		return 0;
	XGetWindowAttributes(dpy, DefaultRootWindow(dpy), &root);
	if (xSrc < 0) { x -= xSrc; width += xSrc; xSrc = 0; }
	if (ySrc < 0) { y -= ySrc; height += ySrc; ySrc = 0; }
	if (xSrc + width > root.width) width = root.width - xSrc;
	if (ySrc + height > root.height) height = root.height - ySrc;
	if (width <= 0 || height <= 0)
		return 0;
	img = XGetImage(dpy, DefaultRootWindow(dpy), xSrc, ySrc, width, height, AllPlanes, ZPixmap);
	if (img == NULL)
		return 0;
	uint32_t *pixels = malloc((size_t)width * height * 4);
	for (int row = 0; row < height; row++)
		for (int col = 0; col < width; col++)
			pixels[row * width + col] = (uint32_t)XGetPixel(img, col, row) | 0xFF000000u;
	XDestroyImage(img);

	/* GetHdc left the graphics busy; it is freed for the drawing and marked busy again after, so
	 * that the caller's ReleaseHdc still matches. */
	GdipReleaseDC(hdcDest, hdcDest);
	if (GdipCreateBitmapFromScan0(width, height, width * 4, PixelFormat32bppARGB, (uint8_t *)pixels, &bmp) == 0) {
		ok = GdipDrawImageRectI(hdcDest, bmp, x, y, width, height) == 0;
		GdipDisposeImage(bmp);
	}
	GdipGetDC(hdcDest, &hdc);
	free(pixels);
	return ok;
}

/* Returns an icon handle for an .ico file (its first image), or 0 when the file holds no icon.
 * The handle is also put into the array of the size asked for. */
void *ExtractIconEx(const char *file, int index, void **large, void **small, unsigned int count)
{
	unsigned char head[4];
	uint16_t wide[4096];
	char *in = (char *)file, *out = (char *)wide;
	size_t inleft = strlen(file), outleft = sizeof(wide) - 2;
	GpHandle icon = NULL;
	FILE *f = fopen(file, "rb");

	if (f == NULL)
		return NULL;
	int isicon = fread(head, 1, 4, f) == 4 && head[0] == 0 && head[1] == 0 && head[2] == 1 && head[3] == 0;
	fclose(f);
	if (!isicon || index != 0 || count == 0)
		return NULL;
	iconv_t cd = iconv_open("UTF-16LE", "UTF-8");
	iconv(cd, &in, &inleft, &out, &outleft);
	iconv_close(cd);
	*(uint16_t *)out = 0;
	if (GdipCreateBitmapFromFile(wide, &icon) != 0)
		return NULL;
	if (large != NULL)
		large[0] = icon;
	if (small != NULL)
		small[0] = icon;
	return icon;
}
