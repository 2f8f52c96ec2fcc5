-- Screen UID02213A: its table PNTPCDM, its captions and its list query QID02213A.
-- Run after stubs/framework.sql, which creates the framework's tables.
CREATE TABLE PNTPCDM (
    PN_TP_CODE       TEXT NOT NULL PRIMARY KEY,
    PN_TP_NAME01     TEXT NOT NULL DEFAULT '',
    PN_TP_RMKS       TEXT NOT NULL DEFAULT '',
    ZADD_DATE        DATETIME,
    ZADD_USER        TEXT NOT NULL DEFAULT '',
    ZCHG_DATE        DATETIME,
    ZCHG_USER        TEXT NOT NULL DEFAULT '',
    ZSECURITY_CODE1  TEXT NOT NULL DEFAULT '',
    ZSECURITY_CODE2  TEXT NOT NULL DEFAULT '',
    ZSECURITY_CODE3  TEXT NOT NULL DEFAULT '',
    ZSECURITY_CODE4  TEXT NOT NULL DEFAULT '',
    ZSECURITY_CODE5  TEXT NOT NULL DEFAULT '',
    ZSECURITY_CODE6  TEXT NOT NULL DEFAULT '',
    ZSECURITY_RIGHT  INTEGER NOT NULL DEFAULT 0
);

INSERT INTO ZZCAPTION (UID_CODE, LABEL_ID, CAPTION) VALUES
    ('UID02213A', 'lbl_ZZLOOKUP_ANY_COLUMN', 'Any column'),
    ('UID02213A', 'lbl_PN_TP_CODE', 'Part type code'),
    ('UID02213A', 'lbl_PN_TP_NAME01', 'Part type name'),
    ('UID02213A', 'lbl_PN_TP_RMKS', 'Remarks'),
    ('UID02213A', 'lbl_USECURITY_CODE1', 'Security code 1'),
    ('UID02213A', 'lbl_USECURITY_CODE2', 'Security code 2'),
    ('UID02213A', 'lbl_USECURITY_CODE3', 'Security code 3'),
    ('UID02213A', 'lbl_USECURITY_CODE4', 'Security code 4'),
    ('UID02213A', 'lbl_USECURITY_CODE5', 'Security code 5'),
    ('UID02213A', 'lbl_USECURITY_CODE6', 'Security code 6'),
    ('UID02213A', 'lbl_USECURITY_RIGHT', 'Security right'),
    ('UID02213A', 'lbl_USTAGE_CODE', 'Stage'),
    ('UID02213A', 'lbl_UZADD_DATE', 'Added on'),
    ('UID02213A', 'lbl_UZADD_USER', 'Added by'),
    ('UID02213A', 'lbl_UZCHG_DATE', 'Changed on'),
    ('UID02213A', 'lbl_UZCHG_USER', 'Changed by'),
    ('UID02213A', 'lbl_UXDIR_CODE', 'Folder'),
    ('UID02213A', 'lbl_XUID_CODE', 'Screen');

INSERT INTO ZZUSQL (USQL_CODE, ORDINAL, TABLE_NAME, COLUMN_NAME) VALUES
    ('QID02213A', 1, 'PNTPCDM', 'PN_TP_CODE'),
    ('QID02213A', 2, 'PNTPCDM', 'PN_TP_NAME01'),
    ('QID02213A', 3, 'PNTPCDM', 'PN_TP_RMKS');
