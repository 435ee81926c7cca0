/* Stand-in for Windows' kernel32 on Linux: the two INI functions that MyFunc calls,
   GetPrivateProfileStringA and WritePrivateProfileStringA. stubs/kernel32.targets builds it
   into libkernel32.so beside the tests and the example; the library never ships it. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* Reads the whole file; a backslash in its name is a folder separator, as Windows reads it. */
static char *load(const char *file, char **path)
{
	char *text, *c;
	long n;
	FILE *f;
	*path = strdup(file);
	for (c = *path; *c; c++)
		if (*c == '\\')
			*c = '/';
	f = fopen(*path, "rb");
	if (!f)
		return strdup("");
	fseek(f, 0, SEEK_END);
	n = ftell(f);
	rewind(f);
	text = malloc(n + 1);
	text[fread(text, 1, n, f)] = 0;
	fclose(f);
	return text;
}

static void trim(const char **a, const char **b)
{
	while (*a < *b && isspace((unsigned char)**a))
		(*a)++;
	while (*b > *a && isspace((unsigned char)(*b)[-1]))
		(*b)--;
}

/* Whether the text from a to b names the same as name, without regard to case or spaces around. */
static int same(const char *a, const char *b, const char *name)
{
	const char *e = name + strlen(name);
	trim(&a, &b);
	trim(&name, &e);
	return b - a == e - name && strncasecmp(a, name, e - name) == 0;
}

/* Where the line at s ends (a, b: its text without spaces around) and where the next begins. */
static const char *line(const char *s, const char **a, const char **b)
{
	const char *e = strchr(s, '\n');
	const char *next = e ? e + 1 : s + strlen(s);
	*a = s;
	*b = e ? e : next;
	trim(a, b);
	return next;
}

/* The parts of the text that a section and its key take: the section's lines from its header,
   the end of its last line that is not blank, and the key's line. */
struct found {
	const char *sect, *sect_next, *sect_end, *key, *key_next;
};

static struct found find(const char *text, const char *section, const char *key)
{
	struct found f = { 0 };
	const char *s, *next, *a, *b, *c;
	for (s = text; *s; s = next) {
		next = line(s, &a, &b);
		if (a < b && *a == '[') {
			if (f.sect)
				break;
			c = memchr(a, ']', b - a);
			if (c && same(a + 1, c, section))
				f.sect = s, f.sect_end = next;
		} else if (f.sect && a < b) {
			f.sect_end = next;
			c = memchr(a, '=', b - a);
			if (c && key && !f.key && same(a, c, key))
				f.key = s, f.key_next = next;
		}
	}
	if (f.sect)
		f.sect_next = s;
	return f;
}

int GetPrivateProfileStringA(const char *section, const char *key, const char *def, char *buf, int size, const char *file)
{
	char *path, *text = load(file, &path);
	struct found f = find(text, section, key);
	const char *a = def ? def : "", *b = a + strlen(a);
	int n;
	if (f.key) {
		line(f.key, &a, &b);
		a = (const char *)memchr(a, '=', b - a) + 1;
		trim(&a, &b);
		if (b - a >= 2 && (*a == '"' || *a == '\'') && b[-1] == *a)
			a++, b--;
	}
	n = b - a < size - 1 ? b - a : size - 1;
	memcpy(buf, a, n);
	buf[n] = 0;
	free(text);
	free(path);
	return n;
}

static void put(FILE *o, const char *a, const char *b)
{
	fwrite(a, 1, b - a, o);
}

int WritePrivateProfileStringA(const char *section, const char *key, const char *value, const char *file)
{
	char *path, *text = load(file, &path);
	const char *end = text + strlen(text), *from = end, *to = end;
	struct found f = find(text, section, key);
	int ok = 1, add = 0;
	FILE *o;
	if (!key) {
		if (f.sect)
			from = f.sect, to = f.sect_next;
	} else if (f.key) {
		from = f.key, to = f.key_next, add = value != NULL;
	} else if (f.sect && value) {
		from = to = f.sect_end, add = 1;
	} else if (value) {
		add = 2;
	}
	if (from != to || add) {
		o = fopen(path, "wb");
		if (o) {
			put(o, text, from);
			if (add && from > text && from[-1] != '\n')
				fputs("\r\n", o);
			if (add == 2)
				fprintf(o, "[%s]\r\n", section);
			if (add)
				fprintf(o, "%s=%s\r\n", key, value);
			put(o, to, end);
			fclose(o);
		} else {
			ok = 0;
		}
	}
	free(text);
	free(path);
	return ok;
}
