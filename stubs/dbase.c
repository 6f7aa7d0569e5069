/* Stand-in for the Windows ODBC driver "Microsoft dBASE Driver (*.dbf)", which can't be had here:
   a small unixODBC driver that answers SELECT * FROM <table> by reading the .dbf file with shapelib.
   Text is read as Latin-1; DELETED=YES in the connection string leaves out deleted rows. */
#include <sql.h>
#include <sqlext.h>
#include <shapefil.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct { DBFHandle dbf; int del, row; char tab[256], err[300]; } H;

SQLRETURN SQLAllocHandle(SQLSMALLINT type, SQLHANDLE in, SQLHANDLE *out)
{
    H *h = *out = calloc(1, sizeof(H));
    h->del = in ? ((H *)in)->del : 0;
    return SQL_SUCCESS;
}

SQLRETURN SQLFreeHandle(SQLSMALLINT type, SQLHANDLE h)
{
    if (((H *)h)->dbf) DBFClose(((H *)h)->dbf);
    free(h);
    return SQL_SUCCESS;
}

SQLRETURN SQLFreeStmt(SQLHSTMT h, SQLUSMALLINT option) { return SQL_SUCCESS; }

SQLRETURN SQLMoreResults(SQLHSTMT h) { return SQL_NO_DATA; }

SQLRETURN SQLDriverConnect(SQLHDBC h, SQLHWND w, SQLCHAR *in, SQLSMALLINT inlen, SQLCHAR *out, SQLSMALLINT outmax,
                           SQLSMALLINT *outlen, SQLUSMALLINT completion)
{
    ((H *)h)->del = strstr((char *)in, "DELETED=YES") != NULL;
    return SQL_SUCCESS;
}

SQLRETURN SQLGetInfo(SQLHDBC h, SQLUSMALLINT type, SQLPOINTER value, SQLSMALLINT max, SQLSMALLINT *len)
{
    *len = snprintf(value, max, "%s", type == SQL_DRIVER_ODBC_VER ? "03.00" : "");
    return SQL_SUCCESS;
}

/* The SQL is the program's SELECT * FROM <table>; shapelib opens <table> and <table>.dbf alike. */
static SQLRETURN execute(H *h, SQLCHAR *sql)
{
    snprintf(h->tab, sizeof h->tab, "%s", strstr((char *)sql, "FROM ") + 5);
    if (h->dbf) DBFClose(h->dbf);
    h->dbf = DBFOpen(h->tab, "rb");
    h->row = -1;
    if (h->dbf) return SQL_SUCCESS;
    snprintf(h->err, sizeof h->err, "table not found: %s", h->tab);
    return SQL_ERROR;
}

SQLRETURN SQLPrepare(SQLHSTMT h, SQLCHAR *sql, SQLINTEGER len) { return execute(h, sql); }

SQLRETURN SQLExecDirect(SQLHSTMT h, SQLCHAR *sql, SQLINTEGER len) { return execute(h, sql); }

SQLRETURN SQLNumResultCols(SQLHSTMT h, SQLSMALLINT *n)
{
    *n = DBFGetFieldCount(((H *)h)->dbf);
    return SQL_SUCCESS;
}

SQLRETURN SQLColAttribute(SQLHSTMT in, SQLUSMALLINT col, SQLUSMALLINT field, SQLPOINTER text, SQLSMALLINT max,
                          SQLSMALLINT *len, SQLLEN *num)
{
    H *h = in;
    char name[12], *s = name, type = DBFGetNativeFieldType(h->dbf, col - 1);
    DBFGetFieldInfo(h->dbf, col - 1, name, NULL, NULL);
    *num = field == SQL_DESC_NULLABLE ? SQL_NULLABLE : field != SQL_DESC_CONCISE_TYPE ? 0
           : type == 'N' || type == 'F' ? SQL_DOUBLE : type == 'D' ? SQL_TYPE_DATE : type == 'L' ? SQL_BIT : SQL_VARCHAR;
    if (field == SQL_DESC_BASE_TABLE_NAME) s = h->tab;
    else if (field != SQL_DESC_NAME && field != SQL_DESC_BASE_COLUMN_NAME) s = "";
    *len = snprintf(text, max, "%s", s);
    return SQL_SUCCESS;
}

SQLRETURN SQLFetch(SQLHSTMT in)
{
    H *h = in;
    do h->row++;
    while (h->row < DBFGetRecordCount(h->dbf) && h->del && DBFIsRecordDeleted(h->dbf, h->row));
    return h->row < DBFGetRecordCount(h->dbf) ? SQL_SUCCESS : SQL_NO_DATA;
}

SQLRETURN SQLGetData(SQLHSTMT in, SQLUSMALLINT col, SQLSMALLINT type, SQLPOINTER value, SQLLEN max, SQLLEN *len)
{
    H *h = in;
    const char *s = DBFReadStringAttribute(h->dbf, h->row, col - 1);
    int i = 0;
    if (DBFIsAttributeNULL(h->dbf, h->row, col - 1) || !*s) *len = SQL_NULL_DATA;
    else if (type == SQL_C_DOUBLE) *(double *)value = atof(s), *len = sizeof(double);
    else if (type == SQL_C_BIT) *(char *)value = strchr("TtYy", *s) != NULL, *len = 1;
    else if (type == SQL_C_TYPE_DATE) {
        DATE_STRUCT *d = value;
        sscanf(s, "%4hd%2hu%2hu", &d->year, &d->month, &d->day);
        *len = sizeof(DATE_STRUCT);
    } else {
        /* SQL_C_WCHAR: a field of at most 254 characters fits the reader's buffer */
        for (; s[i] && i < max / 2 - 1; i++) ((SQLWCHAR *)value)[i] = (unsigned char)s[i];
        ((SQLWCHAR *)value)[i] = 0;
        *len = 2 * i;
    }
    return SQL_SUCCESS;
}

SQLRETURN SQLError(SQLHENV env, SQLHDBC dbc, SQLHSTMT stmt, SQLCHAR *state, SQLINTEGER *native, SQLCHAR *text,
                   SQLSMALLINT max, SQLSMALLINT *len)
{
    H *h = stmt ? stmt : dbc ? dbc : env;
    if (!h || !*h->err) return SQL_NO_DATA;
    strcpy((char *)state, "42S02");
    *native = 0;
    *len = snprintf((char *)text, max, "%s", h->err);
    *h->err = 0;
    return SQL_SUCCESS;
}
