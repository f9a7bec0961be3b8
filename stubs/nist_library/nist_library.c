/* Stand-in for libNIST_library_linux_x86_64.so, the maker's native ANSI/NIST-ITL file library, which
 * can't be had. A small working replacement written from the demo's callers (src/Form1.cs and the
 * handlers) and the public traditional encoding (../shared/nist-fields.md): one transaction in memory,
 * read from a file or memory and written back, its records and fields read, set and deleted, binary
 * fields put in from files and decoded into pictures (JPEG and PNG by gdk-pixbuf, JPEG 2000 by
 * openjpeg, uncompressed gray as it is; WSQ is not decoded: its pictures are 0 by 0).
 * Only the functions that the handlers call. RegisterNIST always refuses. */
#include <gdk-pixbuf/gdk-pixbuf.h>
#include <openjpeg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define FS 0x1C
#define GS 0x1D
#define RS 0x1E
#define US 0x1F
#define DATA 999 /* the key of a record's binary data, in binary records too */

/* A field: in a tagged record keyed by its number, in a binary record by its place in the header;
 * header items are kept as decimal text. */
typedef struct { long key; unsigned char *val; size_t len; } field;
typedef struct { long type; field *f; int nf; } record;

static record *recs;
static int nrecs;

/* Tagged records: each mnemonic and its field number. */
static const char *const TAGGED[100] = {
	[1] = "LEN 1 VER 2 CNT 3 TOT 4 DAT 5 PRY 6 DAI 7 ORI 8 TCN 9 TCR 10 NSR 11 NTR 12 DOM 13 GMT 14 DCS 15",
	[2] = "LEN 1 IDC 2",
	[9] = "LEN 1 IDC 2 IMP 3 FMT 4 OFR 5 FGP 6 FPC 7 CRP 8 DLT 9 MIN 10 RDG 11 MRC 12",
	[10] = "LEN 1 IDC 2 IMT 3 SRC 4 PHD 5 HLL 6 VLL 7 SLC 8 HPS 9 VPS 10 CGA 11 CSP 12 SAP 13 POS 20 POA 21 "
	       "PXS 22 PAS 23 SQS 24 SPA 25 SXS 26 SEC 27 SHC 28 FFP 29 DMM 30 SMT 40 SMS 41 SMD 42 COL 43",
	[13] = "LEN 1 IDC 2 IMP 3 SRC 4 LCD 5 HLL 6 VLL 7 SLC 8 HPS 9 VPS 10 CGA 11 BPX 12 FGP 13 SPD 14 PPC 15 "
	       "SHPS 16 SVPS 17 COM 20",
	[14] = "LEN 1 IDC 2 IMP 3 SRC 4 TCD 5 HLL 6 VLL 7 SLC 8 HPS 9 VPS 10 CGA 11 BPX 12 FGP 13 PPD 14 PPC 15 "
	       "SHPS 16 SVPS 17 AMP 18 COM 20 SEG 21 NQM 22 SQM 23 FQM 24 ASEG 25 DMM 30",
	[15] = "LEN 1 IDC 2 IMP 3 SRC 4 PCD 5 HLL 6 VLL 7 SLC 8 HPS 9 VPS 10 CGA 11 BPX 12 PLP 13 SHPS 16 SVPS 17 "
	       "COM 20 PQM 24 DMM 30",
	[16] = "LEN 1 IDC 2 UDI 3 SRC 4 UTD 5 HLL 6 VLL 7 SLC 8 HPS 9 VPS 10 CGA 11 BPX 12 CSP 13 SHPS 16 SVPS 17 "
	       "COM 20 UQS 24 DMM 30",
};

/* Binary records: each header item and its size in bytes, in header order. */
static const char *const BINARY[9] = {
	[4] = "LEN 4 IDC 1 IMP 1 FGP1 1 FGP2 1 FGP3 1 FGP4 1 FGP5 1 FGP6 1 ISR 1 HLL 2 VLL 2 GCA 1",
	[7] = "LEN 4 IDC 1 IMT 1 IMD 1 PCN 1 IMR 2 HLL 2 VLL 2 GCA 1",
	[8] = "LEN 4 IDC 1 SIG 1 SRT 1 ISR 1 HLL 2 VLL 2",
};

static int is_binary(long type) { return type == 4 || type == 7 || type == 8; }

/* The pos-th "NAME number" pair of a table, counted from 1. */
static int entry(const char *table, int pos, char *name, long *number)
{
	int used;
	for (int i = 1; table && sscanf(table, "%15s %ld%n", name, number, &used) == 2; i++, table += used)
		if (i == pos) return 1;
	return 0;
}

/* The callers hand strings as byte[] from UTF8Encoding.GetBytes, with no terminating zero. Mono (and
 * the CLR) pass such an array pinned in place, its element count in the 8 bytes before its first
 * element; the string is those bytes, up to a zero. */
static const char *cstr(const unsigned char *bytes)
{
	static char *pool[4];
	static int k;
	size_t n = bytes ? *(const uint32_t *)(bytes - 8) : 0;
	k = (k + 1) % 4;
	free(pool[k]);
	pool[k] = calloc(n + 1, 1);
	if (n) memcpy(pool[k], bytes, n);
	return pool[k];
}

/* The key of a field asked for by number, or by mnemonic when number is -1; -1 if there is none.
 * Type-4's FGP is its first finger position, and its numbers after FGP follow the six positions. */
static long field_key(long type, long number, const char *name)
{
	char item[16];
	long value;
	if (number != -1) return type == 4 && number > 4 && number != DATA ? number + 5 : number;
	if (type == 4 && !strcmp(name, "FGP")) name = "FGP1";
	const char *table = is_binary(type) ? BINARY[type] : type > 0 && type < 100 ? TAGGED[type] : NULL;
	for (int pos = 1; entry(table, pos, item, &value); pos++)
		if (!strcmp(item, name)) return is_binary(type) ? pos : value;
	return -1;
}

static field *get(record *r, long key)
{
	for (int i = 0; i < r->nf; i++)
		if (r->f[i].key == key) return &r->f[i];
	return NULL;
}

/* Sets or replaces a field, keeping the fields in key order. */
static void set(record *r, long key, const void *val, size_t len)
{
	field *f = get(r, key);
	if (!f) {
		int i = r->nf++;
		r->f = realloc(r->f, r->nf * sizeof *r->f);
		for (; i > 0 && r->f[i - 1].key > key; i--) r->f[i] = r->f[i - 1];
		f = &r->f[i];
		f->key = key;
		f->val = NULL;
	}
	free(f->val);
	f->val = malloc(len + 1);
	memcpy(f->val, val, len);
	f->val[len] = 0;
	f->len = len;
}

static void set_long(record *r, long key, long v)
{
	char text[32];
	set(r, key, text, sprintf(text, "%ld", v));
}

static long get_long(record *r, long key)
{
	field *f = get(r, key);
	return f ? atol((char *)f->val) : 0;
}

static long idc_of(record *r) { return r->type == 1 ? 0 : get_long(r, 2); }

static record *find(long type, long idc)
{
	for (int i = 0; i < nrecs; i++)
		if (recs[i].type == type && (type == 1 || idc_of(&recs[i]) == idc)) return &recs[i];
	return NULL;
}

static record *append(long type)
{
	recs = realloc(recs, ++nrecs * sizeof *recs);
	recs[nrecs - 1] = (record){type, NULL, 0};
	return &recs[nrecs - 1];
}

/* Appends a new record of that type: LEN and IDC, and a binary record's header items (unused FGPs 255). */
static record *add(long type, long idc)
{
	char item[16];
	long size;
	record *r = append(type);
	for (int pos = 1; is_binary(type) && entry(BINARY[type], pos, item, &size); pos++)
		set_long(r, pos, type == 4 && pos > 4 && pos < 10 ? 255 : 0);
	set_long(r, 1, 0);
	if (type != 1) set_long(r, 2, idc);
	return r;
}

/* One more than the highest IDC in the transaction, starting at 0. */
static long next_idc(void)
{
	long highest = -1;
	for (int i = 0; i < nrecs; i++)
		if (recs[i].type != 1 && idc_of(&recs[i]) > highest) highest = idc_of(&recs[i]);
	return highest + 1;
}

static void clear(void)
{
	for (int i = 0; i < nrecs; i++) {
		for (int j = 0; j < recs[i].nf; j++) free(recs[i].f[j].val);
		free(recs[i].f);
	}
	free(recs);
	recs = NULL;
	nrecs = 0;
}

static size_t header_size(long type)
{
	char item[16];
	long size;
	size_t n = 0;
	for (int pos = 1; entry(BINARY[type], pos, item, &size); pos++) n += size;
	return n;
}

static size_t digits(long v)
{
	char text[32];
	return sprintf(text, "%ld", v);
}

/* A record's byte count as written: tagged "T.NNN:value" fields each followed by GS or FS, or a
 * binary record's fixed header and data. */
static size_t rec_len(record *r)
{
	size_t n = 0;
	if (is_binary(r->type)) {
		field *data = get(r, DATA);
		return header_size(r->type) + (data ? data->len : 0);
	}
	for (int i = 0; i < r->nf; i++)
		n += digits(r->type) + 1 + (r->f[i].key < 100 ? 3 : digits(r->f[i].key)) + 1 + r->f[i].len + 1;
	return n;
}

/* Makes Type-1 CNT and every LEN match the transaction. */
static void fixup(void)
{
	record *type1 = find(1, 0);
	if (type1) {
		char *cnt = malloc(32 + nrecs * 48);
		int n = sprintf(cnt, "1%c%d", US, nrecs - 1);
		for (int i = 0; i < nrecs; i++)
			if (&recs[i] != type1) n += sprintf(cnt + n, "%c%ld%c%02ld", RS, recs[i].type, US, idc_of(&recs[i]));
		set(type1, 3, cnt, n);
		free(cnt);
	}
	for (int i = 0; i < nrecs; i++)
		while ((size_t)get_long(&recs[i], 1) != rec_len(&recs[i])) set_long(&recs[i], 1, rec_len(&recs[i]));
}

static unsigned char *put(record *r, unsigned char *out)
{
	char item[16];
	long size;
	if (is_binary(r->type)) {
		for (int pos = 1; entry(BINARY[r->type], pos, item, &size); pos++)
			for (long v = get_long(r, pos); size > 0; size--) *out++ = (unsigned char)(v >> (8 * (size - 1)));
		field *data = get(r, DATA);
		if (data) memcpy(out, data->val, data->len);
		return out + (data ? data->len : 0);
	}
	for (int i = 0; i < r->nf; i++) {
		out += sprintf((char *)out, "%ld.%03ld:", r->type, r->f[i].key);
		memcpy(out, r->f[i].val, r->f[i].len);
		out += r->f[i].len;
		*out++ = i == r->nf - 1 ? FS : GS;
	}
	return out;
}

/* Reads the tagged record at *at: "T.NNN:value" fields up to the FS; field 999 runs to the FS that
 * ends the record, as LEN says. */
static int parse_tagged(long type, const unsigned char *p, size_t n, size_t *at)
{
	size_t start = *at;
	long len = -1;
	record *r = append(type);
	for (;;) {
		char *end;
		long t = strtol((const char *)p + *at, &end, 10);
		if (*end != '.' || t != type) return -1;
		long key = strtol(end + 1, &end, 10);
		if (*end != ':') return -1;
		size_t from = (const unsigned char *)end + 1 - p, to = from;
		if (key == DATA && len > 0) to = start + len - 1;
		else
			while (to < n && p[to] != GS && p[to] != FS) to++;
		if (to >= n || to < from || (key == DATA && p[to] != FS)) return -1;
		set(r, key, p + from, to - from);
		if (key == 1) len = atol((const char *)p + from);
		*at = to + 1;
		if (p[to] == FS) return 0;
	}
}

/* Reads a binary record: its fixed big-endian header, then the data up to LEN. */
static int parse_binary(long type, const unsigned char *p, size_t n, size_t *at)
{
	char item[16];
	long size;
	size_t header = header_size(type), len = n - *at < 4 ? 0 : (size_t)p[*at] << 24 | p[*at + 1] << 16 | p[*at + 2] << 8 | p[*at + 3];
	if (len < header || len > n - *at) return -1;
	record *r = append(type);
	const unsigned char *q = p + *at;
	for (int pos = 1; entry(BINARY[type], pos, item, &size); pos++) {
		long v = 0;
		while (size-- > 0) v = v << 8 | *q++;
		set_long(r, pos, v);
	}
	if (len > header) set(r, DATA, q, len - header);
	*at += len;
	return 0;
}

/* Reads a whole transaction: Type-1 first, then each record that its CNT names, in file order. */
static long parse(const unsigned char *bytes, size_t n)
{
	unsigned char *p = malloc(n + 1);
	size_t at = 0;
	memcpy(p, bytes, n);
	p[n] = 0;
	clear();
	int ok = parse_tagged(1, p, n, &at) == 0 && get(&recs[0], 3);
	char *cnt = ok ? strdup((char *)get(&recs[0], 3)->val) : NULL;
	for (char *s = cnt ? strchr(cnt, RS) : NULL; ok && s; s = strchr(s + 1, RS)) {
		long type = atol(s + 1);
		ok = (is_binary(type) ? parse_binary : parse_tagged)(type, p, n, &at) == 0;
	}
	free(cnt);
	free(p);
	if (!ok) clear();
	return ok ? 0 : -1;
}

/* A whole file's bytes, or NULL if it can't be read. */
static unsigned char *read_file(const unsigned char *filename, long *size)
{
	FILE *fp = fopen(cstr(filename), "rb");
	if (!fp) return NULL;
	fseek(fp, 0, SEEK_END);
	*size = ftell(fp);
	unsigned char *bytes = malloc(*size > 0 ? *size : 1);
	rewind(fp);
	if (*size < 0 || fread(bytes, 1, *size, fp) != (size_t)*size) {
		free(bytes);
		bytes = NULL;
	}
	fclose(fp);
	return bytes;
}

long CreateNewNISTFile(void)
{
	clear();
	record *r = add(1, 0);
	set(r, 2, "0500", 4);
	fixup();
	return 0;
}

long ReadNISTFromMemory(const unsigned char *bytes, long size)
{
	return size < 0 ? -1 : parse(bytes, size);
}

long ReadNISTFromFile(const unsigned char *filename)
{
	long size;
	unsigned char *bytes = read_file(filename, &size);
	long result = bytes ? parse(bytes, size) : -1;
	free(bytes);
	return result;
}

long WriteNISTToFile(const unsigned char *filename)
{
	size_t total = 0;
	fixup();
	for (int i = 0; i < nrecs; i++) total += rec_len(&recs[i]);
	unsigned char *bytes = malloc(total + 32), *out = bytes;
	for (int i = 0; i < nrecs; i++) out = put(&recs[i], out);
	FILE *fp = fopen(cstr(filename), "wb");
	long result = fp && fwrite(bytes, 1, total, fp) == total ? 0 : -1;
	if (fp && fclose(fp)) result = -1;
	free(bytes);
	return result;
}

long CheckIfRecordTypeExists(long type)
{
	for (int i = 0; i < nrecs; i++)
		if (recs[i].type == type) return 1;
	return 0;
}

long ReadNumberOfRecords(long type)
{
	long count = 0;
	for (int i = 0; i < nrecs; i++) count += recs[i].type == type;
	return count;
}

/* The IDC of the n-th record of that type, n counted from 1 in file order. */
long ReadIDCofRecord(long type, long n)
{
	for (int i = 0; i < nrecs; i++)
		if (recs[i].type == type && --n == 0) return idc_of(&recs[i]);
	return -1;
}

/* The field as a zero-terminated string that the library keeps until the next call; "" if absent. */
const char *ReadRecordTxtField(long type, long idc, long number, const unsigned char *name)
{
	static char *text;
	fixup();
	record *r = find(type, idc);
	field *f = r ? get(r, field_key(type, number, cstr(name))) : NULL;
	free(text);
	text = strdup(f ? (char *)f->val : "");
	return text;
}

/* Sets or replaces a field. With idc -1, for a type other than 1, in a new record with the next IDC.
 * Returns the record's IDC, or -1. */
long InsertRecordTxtField(long type, long idc, long number, const unsigned char *name, const unsigned char *value)
{
	long key = field_key(type, number, cstr(name));
	if (key < 0) return -1;
	const char *text = cstr(value);
	record *r = type == 1 ? find(1, 0) : idc == -1 ? add(type, next_idc()) : find(type, idc);
	if (!r) return -1;
	set(r, key, text, strlen(text));
	return idc_of(r);
}

long DeleteRecord(long type, long idc)
{
	record *r = find(type, idc);
	if (!r) return -1;
	for (int j = 0; j < r->nf; j++) free(r->f[j].val);
	free(r->f);
	memmove(r, r + 1, (recs + --nrecs - r) * sizeof *r);
	return 0;
}

/* All the record's fields but its binary data, one a line: "T.NNN:value", or "T.NAME:value" for a
 * binary record's header items. */
const char *ReadRecordExportedTxtFields(long type, long idc)
{
	static char *text;
	char item[16];
	long size;
	size_t n = 0;
	fixup();
	record *r = find(type, idc);
	free(text);
	text = malloc(1 + (r ? rec_len(r) + 64 * r->nf : 0));
	for (int i = 0; r && i < r->nf; i++) {
		if (r->f[i].key == DATA) continue;
		if (is_binary(type) && entry(BINARY[type], r->f[i].key, item, &size))
			n += sprintf(text + n, "%ld.%s:", type, item);
		else
			n += sprintf(text + n, "%ld.%03ld:", type, r->f[i].key);
		memcpy(text + n, r->f[i].val, r->f[i].len);
		n += r->f[i].len;
		text[n++] = '\n';
	}
	text[n] = 0;
	return text;
}

long ReadSizeOfRecordExportedTxtFields(long type, long idc)
{
	return strlen(ReadRecordExportedTxtFields(type, idc));
}

/* The maker's licence registration: this replacement always refuses it. */
long RegisterNIST(void)
{
	return -1;
}

/* The compression code that the data's leading bytes tell: 0 none, 1 WSQ, 2 JPEG, 4 JPEG 2000, 6 PNG. */
static int compression_of(const unsigned char *d, size_t n)
{
	if (n >= 2 && d[0] == 0xFF && d[1] == 0xA0) return 1;
	if (n >= 2 && d[0] == 0xFF && d[1] == 0xD8) return 2;
	if (n >= 8 && !memcmp(d, "\0\0\0\x0CjP  ", 8)) return 4;
	if (n >= 4 && !memcmp(d, "\x89PNG", 4)) return 6;
	return 0;
}

/* Puts a picture into 8-bit RGB planes: all red, then all green, then all blue. */
static void planes(unsigned char **out, long w, long h, int c, int x, int y, int v)
{
	(*out)[c * w * h + y * w + x] = (unsigned char)v;
}

static int decode_pixbuf(const unsigned char *d, size_t n, long *w, long *h, unsigned char **out)
{
	GdkPixbufLoader *loader = gdk_pixbuf_loader_new();
	int ok = gdk_pixbuf_loader_write(loader, d, n, NULL) & gdk_pixbuf_loader_close(loader, NULL);
	GdkPixbuf *pb = ok ? gdk_pixbuf_loader_get_pixbuf(loader) : NULL;
	if (pb) {
		*w = gdk_pixbuf_get_width(pb);
		*h = gdk_pixbuf_get_height(pb);
		int nc = gdk_pixbuf_get_n_channels(pb), stride = gdk_pixbuf_get_rowstride(pb);
		const guchar *px = gdk_pixbuf_get_pixels(pb);
		if (out) *out = realloc(*out, *w * *h * 3);
		for (int y = 0; out && y < *h; y++)
			for (int x = 0; x < *w; x++)
				for (int c = 0; c < 3; c++) planes(out, *w, *h, c, x, y, px[y * stride + x * nc + c]);
	}
	g_object_unref(loader);
	return pb != NULL;
}

typedef struct { const unsigned char *d; size_t n, at; } memory;

static OPJ_SIZE_T mem_read(void *buf, OPJ_SIZE_T k, void *user)
{
	memory *m = user;
	if (m->at >= m->n) return (OPJ_SIZE_T)-1;
	if (k > m->n - m->at) k = m->n - m->at;
	memcpy(buf, m->d + m->at, k);
	m->at += k;
	return k;
}

static OPJ_OFF_T mem_skip(OPJ_OFF_T k, void *user)
{
	memory *m = user;
	if (k > (OPJ_OFF_T)(m->n - m->at)) k = m->n - m->at;
	if (k < -(OPJ_OFF_T)m->at) k = -(OPJ_OFF_T)m->at;
	m->at += k;
	return k;
}

static OPJ_BOOL mem_seek(OPJ_OFF_T k, void *user)
{
	memory *m = user;
	if (k < 0 || (size_t)k > m->n) return OPJ_FALSE;
	m->at = k;
	return OPJ_TRUE;
}

static int decode_jp2(const unsigned char *d, size_t n, long *w, long *h, unsigned char **out)
{
	memory m = {d, n, 0};
	opj_dparameters_t params;
	opj_image_t *im = NULL;
	opj_codec_t *codec = opj_create_decompress(OPJ_CODEC_JP2);
	opj_set_default_decoder_parameters(&params);
	opj_setup_decoder(codec, &params);
	opj_stream_t *s = opj_stream_default_create(OPJ_TRUE);
	opj_stream_set_user_data(s, &m, NULL);
	opj_stream_set_user_data_length(s, n);
	opj_stream_set_read_function(s, mem_read);
	opj_stream_set_skip_function(s, mem_skip);
	opj_stream_set_seek_function(s, mem_seek);
	int ok = opj_read_header(s, codec, &im) && opj_decode(codec, s, im) && opj_end_decompress(codec, s);
	if (ok) {
		opj_image_comp_t *comp = im->comps;
		int rgb = im->numcomps >= 3 && comp[1].w == comp[0].w && comp[2].w == comp[0].w && comp[1].h == comp[0].h && comp[2].h == comp[0].h;
		*w = comp[0].w;
		*h = comp[0].h;
		if (out) *out = realloc(*out, *w * *h * 3);
		for (int c = 0; out && c < 3; c++) {
			opj_image_comp_t *from = &comp[rgb ? c : 0];
			int shift = from->prec > 8 ? from->prec - 8 : 0, offset = from->sgnd ? 1 << (from->prec - 1) : 0;
			for (long i = 0; i < *w * *h; i++) planes(out, *w, *h, c, i % *w, i / *w, (from->data[i] + offset) >> shift);
		}
	}
	if (im) opj_image_destroy(im);
	opj_stream_destroy(s);
	opj_destroy_codec(codec);
	return ok;
}

/* Decodes JPEG, PNG and JPEG 2000 pictures; out may be NULL to learn only the size. */
static int decode(const unsigned char *d, size_t n, long *w, long *h, unsigned char **out)
{
	switch (compression_of(d, n)) {
	case 2: case 6: return decode_pixbuf(d, n, w, h, out);
	case 4: return decode_jp2(d, n, w, h, out);
	}
	return 0;
}

/* Reads a file into the record's binary data. idc -1 makes a new record with the next IDC; an
 * existing record keeps its other fields; an IDC not held yet makes a new record with that IDC.
 * Sets the compression (GCA for types 4 and 7, CGA for 10 and 13 to 16) and, where the picture
 * decodes, HLL and VLL. Returns the IDC, or -1 with nothing added if the file can't be read. */
long InsertRecordBinaryFieldFromFile(long type, long idc, const unsigned char *filename)
{
	static const char *const CGA[] = {"NONE", "WSQ20", "JPEGB", "JPEGL", "JP2", "JP2L", "PNG"};
	long size, w, h;
	unsigned char *bytes = read_file(filename, &size);
	if (!bytes) return -1;
	record *r = idc == -1 ? NULL : find(type, idc);
	if (!r) r = add(type, idc == -1 ? next_idc() : idc);
	int code = compression_of(bytes, size);
	set(r, DATA, bytes, size);
	if (type == 4 || type == 7) set_long(r, field_key(type, -1, "GCA"), code);
	if (type == 10 || (type >= 13 && type <= 16)) set(r, 11, CGA[code], strlen(CGA[code]));
	if (decode(bytes, size, &w, &h, NULL) && field_key(type, -1, "HLL") > 0) {
		set_long(r, field_key(type, -1, "HLL"), w);
		set_long(r, field_key(type, -1, "VLL"), h);
	}
	free(bytes);
	return idc_of(r);
}

static field *data_of(long type, long idc)
{
	record *r = find(type, idc);
	return r ? get(r, DATA) : NULL;
}

const unsigned char *ReadRecordBinaryField(long type, long idc)
{
	field *data = data_of(type, idc);
	return data ? data->val : NULL;
}

long ReadSizeOfRecordBinaryField(long type, long idc)
{
	field *data = data_of(type, idc);
	return data ? (long)data->len : 0;
}

/* The record's picture as 8-bit RGB planes (width*height*3 bytes, all red, then green, then blue),
 * kept until the next call. Uncompressed data (GCA or CGA 0 or NONE, Type-8 SRT 0) is 8-bit gray,
 * HLL by VLL. With no picture, 0 by 0 and still a pointer that is not null. Returns 0 if decoded. */
int CreateImageFromRecordBinaryField(long type, long idc, int64_t *width, int64_t *height, unsigned char **pixels)
{
	static unsigned char *image;
	long w = 0, h = 0;
	int ok = 0;
	record *r = find(type, idc);
	field *data = r ? get(r, DATA) : NULL;
	free(image);
	image = malloc(1);
	if (data) {
		long key = field_key(type, -1, type == 8 ? "SRT" : type == 4 || type == 7 ? "GCA" : "CGA");
		field *code = key > 0 ? get(r, key) : NULL;
		if (code && (!strcmp((char *)code->val, "0") || !strcmp((char *)code->val, "NONE"))) {
			w = get_long(r, field_key(type, -1, "HLL"));
			h = get_long(r, field_key(type, -1, "VLL"));
			ok = w > 0 && h > 0 && (size_t)(w * h) <= data->len;
			if (ok) image = realloc(image, w * h * 3);
			for (int c = 0; ok && c < 3; c++) memcpy(image + c * w * h, data->val, w * h);
		} else
			ok = decode(data->val, data->len, &w, &h, &image);
	}
	*width = ok ? w : 0;
	*height = ok ? h : 0;
	*pixels = image;
	return ok ? 0 : -1;
}
