/* =====================================================================================
   ALNOTIA.sql -- schema and first-start seed of the database ALNOTIA (SQL Server syntax).
   Reconstructed from the SQL text, AddParameter types/sizes and DataRow casts of the code.
   The SQL Server stand-in (stubs/SqlServer) loads this script into a new SQLite file.
   Legend: (P) type from AddParameter, (C) from a cast in C#, (D) from DDL in the code,
   (L) from SQL literals, (?) guessed. UTENTI, UTENTI_AUTORIZZAZIONI and UPDATE_INFO are read and
   written by dtUser/dtUpdate_Info.
   ===================================================================================== */

/* ------------------------------------------------------------------ release / setup */

-- Single row. Read by dtRelease.DaiRel and Updater clsCheckCorrectLimits ("SELECT * FROM DBREL",
-- Rows[0]["DBREL"]). Format "yyyy.MM.dd" (Updater takes Substring(0,4),(5,2),(8,2)).
-- MDIMainForm.compatibileDB needs >= 2021.09.01 (MDIMainForm.FieldsAndConstructor.Old), >= 2025.09.01 (MDIMainForm.FieldsAndConstructor),
-- >= 2021.1.2 (MDIMainForm.WorkArea.Old). Updater compares master/slave first-column values.
-- [used: Updater: clsCheckCorrectLimits, clsSincro (via sTABLENAME_DBRel); AlnoTia: dtRelease callers]
CREATE TABLE DBREL (
    DBREL               varchar(10)      NOT NULL,     -- (?) length; value e.g. '2025.09.01'
    CONSTRAINT PK_DBREL PRIMARY KEY (DBREL)            -- the Updater replaces the row through WTCommandBuilder
);

-- [used: DBLibraryDati: dtAzienda, dtAzienda.Old] DELETE FROM AZIENDA then INSERT (single row, no key)
CREATE TABLE AZIENDA (
    NOME                varchar(255)     NULL,         -- (P) 255
    INDIRIZZO           varchar(255)     NULL,
    CAP                 varchar(255)     NULL,
    CITTA               varchar(255)     NULL,
    PROVINCIA           varchar(255)     NULL,
    NAZIONE             varchar(255)     NULL
);

-- [used: DBLibraryDati: dtConfigurazione, dtConfigurazione.Old] single row; UPDATE has no WHERE.
-- If empty, MDIMainForm adds an in-memory default row (SDCard_Attiva=true, TNET_DurataStorico=7).
CREATE TABLE TNET_CONFIG (
    SDCard_Attiva       bit              NULL,         -- (P)
    SDCard_PathDefault  varchar(1000)    NULL,         -- (P)
    TNET_DurataStorico  int              NULL,         -- (P) days of history
    ALLARME_ACUSTICO    char(1)          NULL,         -- (P) 'S'/'N'
    WS_LANG             varchar(3)       NULL          -- (P)
);

-- Read and written by dtUpdate_Info (AlnoTia pnlSetup.LoadData.Old, pnlSetup.Old).
CREATE TABLE UPDATE_INFO (
    INTERVALSEARCH      int              NULL,         -- 0..3 (disabled/10/30/90 days)
    SEARCHTIME          datetime         NULL,
    LASTSEARCH          datetime         NULL,
    LASTUPDATE          datetime         NULL
);

/* ------------------------------------------------------------------ users / rights */

-- [used: DBLibraryDati: dtAut, dtAut.Old (SELECT * ... ORDER BY DESCRI, WTCommandBuilder => needs PK); AlnoTia: pnlUser]
-- Ids used by the code (clsActualUser.autorizzazioni): 0 Amministratore, 1 Configura, 3 Monitoraggio,
-- 4 Comando, 5 EliminaNodo (node super-admin, must be the only right of a user).
CREATE TABLE AUTORIZZAZIONI (
    IDAUTORIZZAZIONE    int              NOT NULL,     -- (C) Convert.ToInt32
    DESCRI              varchar(200)     NULL,
    CONSTRAINT PK_AUTORIZZAZIONI PRIMARY KEY (IDAUTORIZZAZIONE)
);

-- Read and written by dtUser; columns from AlnoTia pnlLogin(.Old), pnlUser, MDIMainForm.MenusBackupAndTreeLock.
-- Login: dtUser.CaricaLogin(login) -> Utente row; INUSO must be 'S';
-- AlnoTia.Utilities.cryptSupport.decript(PASSWORD) must equal the typed password
-- ('' or ' ' decrypts to '' => empty password).
CREATE TABLE UTENTI (
    IDUTENTE            uniqueidentifier NOT NULL,     -- new Guid(row["IDUTENTE"].ToString())
    COGNOME             varchar(100)     NULL,         -- (?) sizes
    NOME                varchar(100)     NULL,
    LOGIN               varchar(50)      NULL,
    PASSWORD            varchar(255)     NULL,
    INUSO               char(1)          NULL,         -- 'S'/'N'
    CONSTRAINT PK_UTENTI PRIMARY KEY (IDUTENTE)
);

-- dtUser.Autorizzazioni rows: IDUTENTE + IDAUTORIZZAZIONE (pnlUser adds/deletes rows).
CREATE TABLE UTENTI_AUTORIZZAZIONI (
    IDUTENTE            uniqueidentifier NOT NULL,
    IDAUTORIZZAZIONE    int              NOT NULL,
    CONSTRAINT PK_UTENTI_AUTORIZZAZIONI PRIMARY KEY (IDUTENTE, IDAUTORIZZAZIONE)
);

/* ------------------------------------------------------------------ nodes (PCs) */

-- Written only by dtNodo; read in DBLibraryDati joins (NOME, IDNODO) and via dtNodo.Nodo rows in
-- AlnoTia pnlNodo*, MDIMainForm*, BLLibrary Strumenti*. [used: DBLibraryDati: dtDispositivo(.EventsAndHaccp,.Queries.Old,.EventsAndHaccp.Old), dtMaps(.Old),
-- dtNodiClient(.Old), dtTPC(.Old)] dtNodo.Loading_* keep LOADING.
CREATE TABLE NODI (
    IDNODO              uniqueidentifier NOT NULL,
    NOME                varchar(100)     NULL,
    DESCRI              varchar(500)     NULL,
    T_EV_LENTI          int              NULL,         -- default 30
    T_EV_VELOCI         int              NULL,         -- (C) (int) ; default 20
    T_SALVATAGGIO       int              NULL,         -- minutes, default 15
    T_RINFRESCO         int              NULL,         -- seconds, default 10
    T_ATTESA_RISPOSTA   int              NULL,         -- seconds, default 3
    T_RITARDO           int              NULL,         -- ms, default 1000
    INUSO               char(1)          NULL,         -- 'S'/'N'
    ALLARME_ACUSTICO    char(1)          NULL,         -- 'S'/'N'
    ALLARME_NODOTWMA    uniqueidentifier NULL,         -- (?) combo of nodes
    ALLARME_PORTATWMA   varchar(36)      NULL,         -- compared as string with DISPOSITIVI_CORRENTI.PORTA
    ALLARME_INDTWMA     int              NULL,         -- compared with INDIRIZZO_NR
    ALLARME_RELE        char(1)          NULL,         -- 'S'/'N'
    ALLARME_RITARDO     int              NULL,
    DEBUG_SERIAL_MSG    char(1)          NULL,         -- 'S'/'N'
    LOADING             char(1)          NULL,         -- 'S' while the node loads its instruments (dtNodo.Loading_Set/Reset)
    CONSTRAINT PK_NODI PRIMARY KEY (IDNODO)
);

-- Port setup per node (dtNodo.Nodo_Porte). [used: DBLibraryDati: dtDispositivo.DeviceLists, dtDispositivo.DeviceLists.Old (LEFT JOIN)]
CREATE TABLE NODI_PORTE (
    ID                  uniqueidentifier NOT NULL,     -- pnlNodo.PortsGrid sets Guid.NewGuid()
    IDNODO              uniqueidentifier NOT NULL,
    PORTA               varchar(36)      NOT NULL,     -- 'COM1', or the NODI_INDIRIZZIIP.ID of a Modbus TCP/IP port
    BAUDRATE            int              NULL,         -- (C) Convert.ToInt32
    DATABIT             int              NULL,
    PATITY              int              NULL,         -- sic
    STOP                int              NULL,
    ISMODBUS            bit              NULL,         -- (C) Convert.ToBoolean; GROUP BY'd
    CONSTRAINT PK_NODI_PORTE PRIMARY KEY (ID)
);

-- Modbus TCP/IP endpoints per node (dtNodo.Nodo_IndirizziIP). DISPOSITIVI_CORRENTI.PORTA = NODI_INDIRIZZIIP.ID
-- joins a varchar port name with ID, so ID must be character data (a Guid as text).
-- [used: DBLibraryDati: dtDispositivo.Queries, dtDispositivo.EventsAndHaccp, dtDispositivo.DeviceLists, dtMaps, dtTPC]
CREATE TABLE NODI_INDIRIZZIIP (
    ID                  varchar(36)      NOT NULL,
    IDNODO              uniqueidentifier NULL,         -- (?)
    NOME                varchar(100)     NULL,
    INDIRIZZOIP         varchar(50)      NULL,         -- (?) size
    PORTA               int              NULL,         -- TCP port, Convert.ToInt32
    CONSTRAINT PK_NODI_INDIRIZZIIP PRIMARY KEY (ID)
);

-- [used: DBLibraryDati: dtNodiClient(.Old), dtComandiAttesa(.Old)]
CREATE TABLE NODI_CLIENT (
    IDNODO              uniqueidentifier NOT NULL,
    CONSTRAINT PK_NODI_CLIENT PRIMARY KEY (IDNODO)
);

-- [used: DBLibraryDati: dtNodoLog(.Old)] delete-then-insert in one transaction, one row per node
CREATE TABLE NODI_LOG (
    ID                  uniqueidentifier NOT NULL,     -- (P)
    IDNODO              uniqueidentifier NOT NULL,     -- (P)
    STATO               varchar(1)       NULL,         -- (P) VarChar 1
    CONSTRAINT PK_NODI_LOG PRIMARY KEY (ID)
);

/* ------------------------------------------------------------------ instrument catalogue (seed data, read-only for the program) */

-- [used: DBLibraryDati: dtComando, dtDispositivo(.DeviceLists,.Queries.Old,.DeviceLists.Old)]
CREATE TABLE SERIE (
    IDSERIE             uniqueidentifier NOT NULL,
    ACRONIMO            varchar(50)      NULL,         -- (C) (string)
    CONSTRAINT PK_SERIE PRIMARY KEY (IDSERIE)
);

-- [used: DBLibraryDati: dtModuli(.Old), dtComando, dtDispositivo(.DeviceLists,.Queries.Old,.DeviceLists.Old), dtModbus(.Old)]
CREATE TABLE MODULI (
    IDMODULO            uniqueidentifier NOT NULL,
    IDSERIE             uniqueidentifier NULL,
    ACRONIMO            varchar(50)      NULL,
    INUSO               char(1)          NULL,         -- (L) = 'S'
    ALLARME             char(1)          NULL,         -- (L) <> 'S'
    SETUP               char(1)          NULL,         -- (?)
    INDIRIZZO32         char(1)          NULL,         -- (?) flag
    CICLI               char(1)          NULL,         -- (L) 'S' or NULL
    HAVE_PROT           char(1)          NULL,         -- (L) 'S'
    HAVE_SDCARD         char(1)          NULL,         -- (L) 'S'
    HAVE_MOD            varchar(1)       NULL,         -- (P)
    MODPOS_CODCOM       varchar(10)      NULL,         -- (P)
    MODPOS_TIPOAPP      int              NULL,         -- (C)
    MODPOS_INIZIO       int              NULL,         -- (C)
    ORA_COMCOM_LETT     varchar(10)      NULL,         -- (P) sic
    ORA_CODCOM_IMP      varchar(10)      NULL,
    HACCP_CONSENTITO    char(1)          NULL,
    HAVE_TNET           char(1)          NULL,
    HAVE_MODBUS         char(1)          NULL,
    IDMODBUS            uniqueidentifier NULL,         -- (?) compared as text with MODBUS_REGISTER.IDMODBUS
    CONSTRAINT PK_MODULI PRIMARY KEY (IDMODULO)
);

-- Per-language module names. [used: DBLibraryDati: dtModuli(.Old), dtCicli(.Old), dtDispositivo(.Queries.Old), dtSDCardExt(.Old)]
CREATE TABLE MODULI_DESCRI (
    IDMODULO            uniqueidentifier NOT NULL,
    IDLINGUA            varchar(50)      NOT NULL,     -- (P) 'IT','EN','DE','FR','ES','CA'
    DESCRI              varchar(500)     NULL,
    CONSTRAINT PK_MODULI_DESCRI PRIMARY KEY (IDMODULO, IDLINGUA)
);

-- Per-language variable names. [used: DBLibraryDati: dtDispositivo*, dtMaps(.Old), dtModuli(.Old), dtPolling(.Old), dtTPC(.Old)]
CREATE TABLE DETTAGLIO_DESCRI (
    IDDESCRI            uniqueidentifier NOT NULL,
    IDLINGUA            varchar(50)      NOT NULL,
    DESCRI              varchar(500)     NULL,
    CONSTRAINT PK_DETTAGLIO_DESCRI PRIMARY KEY (IDDESCRI, IDLINGUA)
);

-- Variables of a module model (template for DISPOSITIVI_CORRENTI_DETTAGLIO). [used: DBLibraryDati: dtModuli(.Old); Updater: clsCheckCorrectLimits]
CREATE TABLE MODULI_DETTAGLIO (
    ID                  uniqueidentifier NOT NULL,
    IDMODULO            uniqueidentifier NOT NULL,
    NOME                varchar(100)     NULL,
    IDDESCRI            uniqueidentifier NULL,
    TIPO                char(1)          NULL,         -- 'M','P','A','I','O','S'...
    IMPOSTAZIONI        char(1)          NULL,
    FROMSTRUM           char(1)          NULL,
    TOSTRUM             char(1)          NULL,
    IDVAR               uniqueidentifier NULL,
    UDM                 varchar(20)      NULL,
    DECIMALI            smallint         NULL,         -- (C) (short)
    VISUALIZZA          char(1)          NULL,
    SALVA               char(1)          NULL,
    PRINCIPALE          char(1)          NULL,
    VAL_DEFAULT         float            NULL,
    ID_MIN              uniqueidentifier NULL,
    ID_MAX              uniqueidentifier NULL,
    VAL_MIN             float            NULL,
    VAL_MAX             float            NULL,
    ID_OFFSET           uniqueidentifier NULL,
    VAL_OFFSET          float            NULL,
    ID_RITARDOALLARME   uniqueidentifier NULL,
    RITARDO_ALLARME     int              NULL,
    STEP                float            NULL,
    INVERTI             bit              NULL,
    AUT_CICLI           bit              NULL,
    ORDINE_VIS          smallint         NULL,
    ICONANR             smallint         NULL,
    ICONATPCNR          smallint         NULL,
    ICONAPR             smallint         NULL,         -- (C) (short) although bound as VarChar(1)
    DISPLAYNR           smallint         NULL,
    EVENTO_PER          uniqueidentifier NULL,
    FORM_MIN            varchar(300)     NULL,
    FORM_MAX            varchar(300)     NULL,
    SALVA_LOG           varchar(1)       NULL,
    HACCP_CONSENTITO    char(1)          NULL,
    HACCP_DEFAULT       char(1)          NULL,         -- compared with "S"
    AS_ALARM            char(1)          NULL,
    CAN_CUSTOM_DESCRI   char(1)          NULL,
    DESCRI              varchar(500)     NULL,         -- (?) const DETT_DESCRI
    PROTOCOL            varchar(10)      NULL,         -- (L) contains 'M' (Modbus) / 'T'; dtDispositivo.AggiornaDispositivi filters on it
    MODBUS_RW           varchar(2)       NULL,         -- (L) 'R','W','RW': a 'W' makes the new detail row a setting
    CONSTRAINT PK_MODULI_DETTAGLIO PRIMARY KEY (ID)
);

-- Variant overrides of MODULI_DETTAGLIO per VAL_MOD. [used: DBLibraryDati: dtModuli(.Old)]
CREATE TABLE MODULI_DETTAGLIO_MOD (
    ID                  uniqueidentifier NOT NULL,     -- = MODULI_DETTAGLIO.ID
    VAL_MOD             int              NOT NULL,
    NOME                varchar(100)     NULL,
    IDDESCRI            uniqueidentifier NULL,
    STEP                float            NULL,
    UDM                 varchar(20)      NULL,
    DECIMALI            smallint         NULL,
    VISUALIZZA          char(1)          NULL,
    ID_MIN              uniqueidentifier NULL,
    ID_MAX              uniqueidentifier NULL,
    VAL_MIN             float            NULL,
    VAL_MAX             float            NULL,
    VAL_DEFAULT         float            NULL,
    ICONANR             smallint         NULL,
    ICONATPCNR          smallint         NULL,
    ICONAPR             smallint         NULL,
    FORM_MIN            varchar(300)     NULL,
    FORM_MAX            varchar(300)     NULL,
    HACCP_CONSENTITO    char(1)          NULL,
    HACCP_DEFAULT       char(1)          NULL,
    CONSTRAINT PK_MODULI_DETTAGLIO_MOD PRIMARY KEY (ID, VAL_MOD)
);

-- Auto-recognition of instruments by TIPO_APP/REL_SW. [used: DBLibraryDati: dtModuli(.Old); AlnoTia pnlNet_wizConfig]
CREATE TABLE MODULI_AUTORICONOSCIMENTO (
    IDAUTO              uniqueidentifier NOT NULL,
    IDMODULO            uniqueidentifier NOT NULL,
    TIPO_APP            int              NULL,
    REL_SW              int              NULL,
    CONSTRAINT PK_MODULI_AUTORICONOSCIMENTO PRIMARY KEY (IDAUTO)
);

-- SD-card file extension per module. [used: DBLibraryDati: dtSDCardExt(.Old)]
CREATE TABLE SDCARD_EXT (
    IDMODULO            uniqueidentifier NOT NULL,
    ESTENSIONE          varchar(10)      NOT NULL,     -- (?) size
    CONSTRAINT PK_SDCARD_EXT PRIMARY KEY (IDMODULO, ESTENSIONE)
);

-- [used: DBLibraryDati: dtVariabili(.Old), dtComando, dtDispositivo*, dtPolling(.Old)]
CREATE TABLE VARIABILI (
    IDVAR               uniqueidentifier NOT NULL,
    NOME                varchar(100)     NULL,
    DESCRI              varchar(500)     NULL,
    TIPO                char(1)          NULL,         -- 'M','P','A'... (VARIABILI.TIPO = 'P')
    TIPO_VAR            varchar(10)      NULL,         -- (?) size; filter @TIPO_VAR
    VALCOSTANTE         float            NULL,         -- (C) (double)
    CONSTRAINT PK_VARIABILI PRIMARY KEY (IDVAR)
);

-- Proprietary (non-Modbus) protocol tables. [used: DBLibraryDati: dtComando, dtComando.Old]
CREATE TABLE COMANDI (
    IDCOMANDO           uniqueidentifier NOT NULL,     -- (C) (Guid)
    CODICE              varchar(10)      NULL,
    TIPOAPP             int              NULL,         -- (C) (int)
    DESCRI              varchar(500)     NULL,
    ACRONIMO            varchar(50)      NULL,
    TIPOCOM             char(1)          NULL,         -- (?)
    NRSEQ               int              NULL,         -- (C) (int)
    CONSTRAINT PK_COMANDI PRIMARY KEY (IDCOMANDO)
);

CREATE TABLE COMANDI_SERIE (
    IDCOMANDO           uniqueidentifier NOT NULL,
    IDSERIE             uniqueidentifier NOT NULL,
    CONSTRAINT PK_COMANDI_SERIE PRIMARY KEY (IDCOMANDO, IDSERIE)
);

CREATE TABLE PROTOCOLLO (
    IDPROTOCOLLO        uniqueidentifier NOT NULL,
    IDCOMANDO           uniqueidentifier NOT NULL,
    TIPOPROTOCOLLO      char(1)          NULL,         -- 'D', ...
    LUNGHEZZA           int              NULL,
    INIZIOCHKSUM        int              NULL,
    LUNGHCHKSUM         int              NULL,
    CONSTRAINT PK_PROTOCOLLO PRIMARY KEY (IDPROTOCOLLO)
);

CREATE TABLE ELEMENTO_PROTOCOLLO (
    IDELEMENTO          uniqueidentifier NOT NULL,     -- (C) (Guid)
    IDPROTOCOLLO        uniqueidentifier NOT NULL,
    NR_STRING           int              NULL,
    INIZIO              int              NULL,         -- (C) (int)
    LUNGHEZZA           int              NULL,         -- (C) (int)
    CODIFICA            char(1)          NULL,         -- char.Parse
    TIPO                char(1)          NULL,         -- 'i', ...
    DESCRI              varchar(500)     NULL,
    DEFAULT_VALUE       varchar(50)      NULL,         -- hex text / float text
    CONSTRAINT PK_ELEMENTO_PROTOCOLLO PRIMARY KEY (IDELEMENTO)
);

CREATE TABLE ELEMENTI_VARIABILI (
    IDELEMENTO          uniqueidentifier NOT NULL,
    IDVAR               uniqueidentifier NOT NULL,
    COEFF_MOLT          float            NULL,         -- (C) (double)
    CONSTRAINT PK_ELEMENTI_VARIABILI PRIMARY KEY (IDELEMENTO, IDVAR)
);

CREATE TABLE CODIFICA_STATO (
    IDELEMENTO          uniqueidentifier NOT NULL,
    IDVAR               uniqueidentifier NOT NULL,
    [BIT]               int              NULL,         -- selected as CODIFICA_STATO.[BIT] AS POSBIT
    CONSTRAINT PK_CODIFICA_STATO PRIMARY KEY (IDELEMENTO, IDVAR)
);

-- Modbus register map per protocol. [used: DBLibraryDati: dtModbus, dtModbus.Old; BLLibrary: Strumenti.ModbusAndShutdown]
CREATE TABLE MODBUS_REGISTER (
    ID                  uniqueidentifier NOT NULL,
    IDMODBUS            uniqueidentifier NOT NULL,     -- (?) = MODULI.IDMODBUS
    IDVAR               uniqueidentifier NOT NULL,     -- (C) (Guid)
    NOME                varchar(100)     NULL,
    DESCRI              varchar(500)     NULL,
    DEVICE_DATATYPE     varchar(10)      NULL,         -- 'INT','UINT','DEC','UDEC','BIT','BYTE','STR'
    TNET_DATATYPE       varchar(10)      NULL,
    REGISTER            int              NULL,         -- Convert.ToUInt16
    WORD_BIT            smallint         NULL,
    RW                  varchar(2)       NULL,         -- 'R','W','RW'
    COEFF               float            NULL,         -- Convert.ToDecimal
    GRPBY               smallint         NULL,
    CMDREAD             tinyint          NULL,         -- Modbus function code
    CMDWRITE            tinyint          NULL,
    CONSTRAINT PK_MODBUS_REGISTER PRIMARY KEY (ID)
);

/* ------------------------------------------------------------------ configured instruments */

-- [used: DBLibraryDati: dtDispositivo* (all), dtComando, dtCicli(.Old), dtMaps(.Old), dtModbus(.Old), dtPolling(.Old),
--  dtSDCardTPC(.Old), dtTPC(.Old); Updater: clsCheckCorrectLimits]
CREATE TABLE DISPOSITIVI_CORRENTI (
    IDDISPOSITIVO       uniqueidentifier NOT NULL,     -- (P)(C); SQLite branch of another version uses bigint
    IDMODULO            uniqueidentifier NOT NULL,
    IDNODO              uniqueidentifier NOT NULL,     -- Guid.Empty for SD-card-only instruments
    PORTA               varchar(36)      NULL,         -- (P) 'COM1' or NODI_INDIRIZZIIP.ID (older code: 10)
    INDIRIZZO_NR        int              NULL,         -- (P)(C)
    DESCRI              varchar(500)     NULL,
    [NOTE]              varchar(2500)    NULL,
    ABILITATO           varchar(1)       NULL,         -- 'S'/'N'
    RITARDO_ALLARME     int              NULL,
    DATA                datetime         NULL,
    UTENTE              uniqueidentifier NULL,         -- (P) user id
    MONITORAGGIO        varchar(1)       NULL,
    DATA_STATO          datetime         NULL,
    STATO               varchar(10)      NULL,
    MAILSEND            bit              NULL,         -- set by dtDispositivo.CambiaStatoMonitoraggio before its LOG_DISPOSITIVI insert
    TIMER               int              NULL,
    IS_IO               varchar(1)       NULL,
    IS_SETUP            varchar(1)       NULL,
    VALSONDA_4          float            NULL,
    VALSONDA_200        float            NULL,
    IS_SDCARD           varchar(1)       NULL,         -- (L) inserted as 'N'
    SERIAL_NR           varchar(32)      NULL,         -- (L) inserted as ''; CAST(.. AS varchar(32))
    HAVE_MOD            varchar(1)       NULL,
    MODPOS_CODCOM       varchar(10)      NULL,
    MODPOS_TIPOAPP      int              NULL,
    MODPOS_INIZIO       int              NULL,
    ORA_COMCOM_LETT     varchar(10)      NULL,
    ORA_CODCOM_IMP      varchar(10)      NULL,
    HACCP_CONSENTITO    varchar(1)       NULL,
    HACCP_ABILITATO     varchar(1)       NULL,         -- (L) = 'S' on this table
    MODBUS_ABILITATO    varchar(1)       NULL,
    MODBUS_TCPIP        varchar(1)       NULL,
    EXTRAINFOMAIL_ABILITATO varchar(1)   NULL,         -- (P) VarChar(1) on this table
    VAL_MOD             int              NULL,         -- NULL = no variant
    CONSTRAINT PK_DISPOSITIVI_CORRENTI PRIMARY KEY (IDDISPOSITIVO)
);

-- One row per variable of an instrument. [same users as DISPOSITIVI_CORRENTI; Updater: clsCheckCorrectLimits]
CREATE TABLE DISPOSITIVI_CORRENTI_DETTAGLIO (
    ID                  uniqueidentifier NOT NULL,
    IDDISPOSITIVO       uniqueidentifier NOT NULL,
    NOME                varchar(100)     NULL,         -- user description (selected AS DESCRIUTENTE)
    IDDESCRI            uniqueidentifier NULL,
    TIPO                char(1)          NULL,         -- 'M','P','A','I','O','S'...
    IMPOSTAZIONI        char(1)          NULL,
    IMPOSTAZIONE        real             NULL,         -- (C) (float) cast
    FROMSTRUM           char(1)          NULL,
    TOSTRUM             char(1)          NULL,
    IDVAR               uniqueidentifier NULL,
    UDM                 varchar(20)      NULL,
    DECIMALI            smallint         NULL,
    VISUALIZZA          char(1)          NULL,
    SALVA               char(1)          NULL,
    PRINCIPALE          char(1)          NULL,
    ID_MAX              uniqueidentifier NULL,
    ID_MIN              uniqueidentifier NULL,
    VAL_MIN             float            NULL,
    ID_OFFSET           uniqueidentifier NULL,
    VAL_MAX             float            NULL,
    VAL_OFFSET          float            NULL,
    ID_RITARDOALLARME   uniqueidentifier NULL,
    RITARDO_ALLARME     int              NULL,
    VALORE              float            NULL,         -- (C) (double)
    DATA                datetime         NULL,
    STATO               varchar(10)      NULL,         -- also compared/set numerically (STATO = 10)
    TIMER               int              NULL,
    STEP                float            NULL,
    INVERTI             bit              NULL,
    AUT_CICLI           bit              NULL,
    ORDINE_VIS          smallint         NULL,
    ICONANR             smallint         NULL,
    ICONATPCNR          smallint         NULL,
    ICONAPR             smallint         NULL,
    DISPLAYNR           smallint         NULL,
    EVENTO_PER          uniqueidentifier NULL,
    SHARED_DATA         bit              NULL,
    FORM_MAX            varchar(300)     NULL,
    FORM_MIN            varchar(300)     NULL,
    SALVA_LOG           varchar(1)       NULL,
    HACCP_CONSENTITO    varchar(1)       NULL,
    HACCP_ABILITATO     bit              NULL,         -- (L) = 1 on this table
    AS_ALARM            char(1)          NULL,
    CAN_CUSTOM_DESCRI   char(1)          NULL,
    CUSTOM_DESCRI       varchar(500)     NULL,
    EXTRAINFOMAIL_ABILITATO bit          NULL,         -- (L) = 1 on this table
    ST_COLOR            int              NULL,         -- ARGB
    ST_SHOW             bit              NULL,
    CONSTRAINT PK_DISPOSITIVI_CORRENTI_DETTAGLIO PRIMARY KEY (ID)
    -- UPDATEs also address rows by (IDDISPOSITIVO, IDVAR)
);

-- INSERT ... SELECT from DISPOSITIVI_CORRENTI when an instrument is removed. [used: DBLibraryDati: dtDispositivo(.DetailByNumber,.DeleteAndSave,.DeleteAndSave.Old,.Queries.Old)]
CREATE TABLE DISPOSITIVI_DISMESSI (
    IDDISPOSITIVO       uniqueidentifier NOT NULL,
    IDMODULO            uniqueidentifier NULL,
    PORTA               varchar(36)      NULL,
    INDIRIZZO_NR        int              NULL,
    DESCRI              varchar(500)     NULL,
    [NOTE]              varchar(2500)    NULL,
    DATA_DISMISSIONE    datetime         NULL,         -- @DT DateTime
    CONSTRAINT PK_DISPOSITIVI_DISMESSI PRIMARY KEY (IDDISPOSITIVO)
);

-- Event log. DDL literally present in Updater clsSincro.UpdateStrutturaLOG_Dispositivi (D).
-- [used: DBLibraryDati: dtDispositivo(.EventsAndHaccp,.EventsAndHaccp.Old,.LogCleanupAndSettings,.LogCleanupAndSettings.Old,.ArchiveLog.Old,.Queries.Old,.DeleteAndSave,.DeleteAndSave.Old); Updater: clsSincro]
CREATE TABLE LOG_DISPOSITIVI (
    IDDISPOSITIVO       uniqueidentifier NOT NULL,
    DATA                datetime         NOT NULL CONSTRAINT DF_LOG_DISPOSITIVI_DATA DEFAULT (getdate()),
    IDMODULO            uniqueidentifier NOT NULL,
    IDNODO              uniqueidentifier NOT NULL,
    PORTA               varchar(36)      NOT NULL,     -- a port name or NODI_INDIRIZZIIP.ID, as in DISPOSITIVI_CORRENTI
    INDIRIZZO_NR        int              NOT NULL,
    DESCRI              varchar(500)     NULL,
    STATO               varchar(10)      NULL,
    MAILSEND            bit              NULL,
    NR                  int              NOT NULL CONSTRAINT DF_LOG_DISPOSITIVI_NR DEFAULT ((0)),  -- bound as SmallInt
    CONSTRAINT PK_LOG_DISPOSITIVI_1 PRIMARY KEY CLUSTERED (IDDISPOSITIVO, DATA, NR)
);

-- Measurement history. ID never inserted, ORDER BY ID / DELETE ... WHERE ID IN (SELECT TOP 1000 ID ...)
-- => IDENTITY. [used: DBLibraryDati: dtDispositivo(.LogCleanupAndSettings,.LogCleanupAndSettings.Old,.StaticHelpers,.StaticHelpers.Old,.ArchiveLog.Old,.Queries.Old,.DeleteAndSave,.DeleteAndSave.Old,.MonitoredQuantities,.MonitoredQuantities.Old), dtSDCardTPC(.Old); Updater: clsSincro (ALTER INDEX ALL ... REBUILD)]
CREATE TABLE LOG_DISPOSITIVI_DETTAGLIO (
    ID                  bigint IDENTITY(1,1) NOT NULL, -- (?) int vs bigint
    IDDISPOSITIVO       uniqueidentifier NOT NULL,
    IDDESCRI            uniqueidentifier NULL,
    VAL_MAX             float            NULL,
    VAL_MIN             float            NULL,
    VAL_OFFSET          float            NULL,
    VALORE              float            NULL,
    DATA                datetime         NOT NULL,
    STATO               varchar(10)      NULL,
    CONSTRAINT PK_LOG_DISPOSITIVI_DETTAGLIO PRIMARY KEY (ID)
);
CREATE INDEX IX_LOG_DISPOSITIVI_DETTAGLIO_DISP_DATA ON LOG_DISPOSITIVI_DETTAGLIO (IDDISPOSITIVO, DATA);  -- (?) suggested

/* ------------------------------------------------------------------ cycles */

-- [used: DBLibraryDati: dtCicli(.Old), dtModuli(.Old)]
CREATE TABLE CICLI (
    IDCICLO             uniqueidentifier NOT NULL,
    IDMODULO            uniqueidentifier NOT NULL,
    NOME                varchar(100)     NULL,
    DESCRI              varchar(500)     NULL,
    INUSO               char(1)          NULL,
    MOD                 int              NULL,         -- variant (compared with VAL_MOD)
    CONSTRAINT PK_CICLI PRIMARY KEY (IDCICLO)
);

CREATE TABLE CICLI_FASI (
    IDFASE              uniqueidentifier NOT NULL,
    IDCICLO             uniqueidentifier NOT NULL,
    FASE                int              NULL,
    DESCRI              varchar(500)     NULL,
    DURATA              int              NULL,
    CONSTRAINT PK_CICLI_FASI PRIMARY KEY (IDFASE)
);

CREATE TABLE CICLI_FASI_DETTAGLIO (
    IDDETT              uniqueidentifier NOT NULL,
    IDFASE              uniqueidentifier NOT NULL,
    IDVAR               uniqueidentifier NULL,
    TIPO                char(1)          NULL,
    DECIMALI            smallint         NULL,
    VALORE              float            NULL,
    STEP                float            NULL,
    UDM                 varchar(20)      NULL,
    VAL_MAX             float            NULL,
    VAL_MIN             float            NULL,
    IDMIN               uniqueidentifier NULL,
    IDMAX               uniqueidentifier NULL,
    FORM_MIN            varchar(300)     NULL,
    FORM_MAX            varchar(300)     NULL,
    CONSTRAINT PK_CICLI_FASI_DETTAGLIO PRIMARY KEY (IDDETT)
);

-- [used: DBLibraryDati: dtCicli(.Old), dtDispositivo(.LoggedDataAndCycles,.LoggedDataAndCycles.Old,.Queries.Old), dtPolling(.Old), dtTPC(.Old)]
CREATE TABLE DISPOSITIVI_CORRENTI_CICLIPIANIFICATI (
    IDDISPOSITIVO       uniqueidentifier NOT NULL,
    IDCICLO             uniqueidentifier NULL,
    AVVIATO             char(1)          NULL,
    DATAPIANIFICAZIONE  datetime         NULL,
    FASE                int              NULL,
    DURATA              int              NULL,
    RESIDUO             int              NULL,
    CICLICO             char(1)          NULL,
    FASE_INIZIALE       uniqueidentifier NULL,
    DATA_INIZIO_FASE    datetime         NULL,
    DATA_FINE_FASE      datetime         NULL,
    CONSTRAINT PK_DISPOSITIVI_CORRENTI_CICLIPIANIFICATI PRIMARY KEY (IDDISPOSITIVO)
);

/* ------------------------------------------------------------------ inter-node command queue */

-- [used: DBLibraryDati: dtComandiAttesa(.Old); Updater: clsSpecificUpdate drops it (pre-2014 layout)]
CREATE TABLE COMANDI_IN_ATTESA (
    IDRICHIESTA         uniqueidentifier NOT NULL,     -- NewID()
    NRSTRINGA           int              NOT NULL,     -- literal 0
    IDNODO              uniqueidentifier NOT NULL,
    IDDISPOSITIVO       uniqueidentifier NULL,         -- Guid.Empty literal
    STRINGA             varchar(8000)    NULL,
    COMANDO_CODICE      varchar(10)      NULL,         -- 'TN'
    COMANDO_TIPO        varchar(10)      NULL,         -- '0'
    DATA                datetime         NULL,         -- GETDATE()
    UTENTE              varchar(50)      NULL,         -- literal 'AlnoTia'
    IDCOMANDO           uniqueidentifier NULL,         -- (?) only a column constant
    CONSTRAINT PK_COMANDI_IN_ATTESA PRIMARY KEY (IDRICHIESTA, NRSTRINGA)
);

/* ------------------------------------------------------------------ mail */

-- [used: DBLibraryDati: dtInfoMail(.Old)]
CREATE TABLE MAIL_INFO (
    IDMail              int              NOT NULL,
    Mittente            varchar(100)     NULL,
    Path_Log            varchar(1000)    NULL,
    ServerName          varchar(250)     NULL,
    Aut                 bit              NULL,
    Usr                 varchar(50)      NULL,
    Pwd                 varchar(50)      NULL,
    IDNODO_SERVER       uniqueidentifier NULL,         -- (C) (Guid)
    Porta               int              NULL,
    SSLEnable           bit              NULL,
    OAuthEnable         bit              NULL,
    OAuthService        varchar(100)     NULL,
    OAuthTimeOut        int              NULL,
    CONSTRAINT PK_MAIL_INFO PRIMARY KEY (IDMail)
);

-- Day columns hold the NEGATED flag in the newer version (1 ^ @Lunedì on write, CAST(1 ^ Lunedì AS BIT) on read).
CREATE TABLE MAIL_DESTINATARI (
    IDDesti             uniqueidentifier NOT NULL,
    Destinatario        varchar(100)     NULL,
    AbilitoAllarmi      bit              NULL,
    RientroAllarmi      bit              NULL,
    RitardoRientro      int              NULL,
    OraInizioEsclusione varchar(10)      NULL,
    OraFineEsclusione   varchar(10)      NULL,
    [Lunedì]            bit              NULL,
    [Martedì]           bit              NULL,
    [Mercoledì]         bit              NULL,
    [Giovedì]           bit              NULL,
    [Venerdì]           bit              NULL,
    Sabato              bit              NULL,
    Domenica            bit              NULL,
    FasceOrarieEsclusione bit            NULL,
    FasceGiornaliere    bit              NULL,
    CONSTRAINT PK_MAIL_DESTINATARI PRIMARY KEY (IDDesti)
);

CREATE TABLE MAIL_DESTINATARI_FASCEORARIE_ESCLUSE (
    IDDestiDisable      uniqueidentifier NOT NULL,
    IDDesti             uniqueidentifier NOT NULL,
    OraInizioEsclusione varchar(10)      NULL,
    OraFineEsclusione   varchar(10)      NULL,
    GiornoSettimana     varchar(10)      NULL,
    CONSTRAINT PK_MAIL_DESTINATARI_FASCEORARIE_ESCLUSE PRIMARY KEY (IDDestiDisable)
);

-- [used: DBLibraryDati: dtInfoMailHACCP] single row, UPDATE/DELETE without WHERE
CREATE TABLE MAIL_HACCP (
    Mail_Enable         bit              NULL,
    Mail_Subject        varchar(100)     NULL,
    Mail_Text           varchar(250)     NULL,
    Mail_FolderDesti    varchar(1250)    NULL,
    Mail_FolderSource   varchar(1250)    NULL
);

CREATE TABLE MAIL_HACCP_DESTINATARI (
    IDDesti             uniqueidentifier NOT NULL,
    Destinatario        varchar(100)     NULL,
    OraInvio            varchar(10)      NULL,
    [Lunedì]            bit              NULL,
    [Martedì]           bit              NULL,
    [Mercoledì]         bit              NULL,
    [Giovedì]           bit              NULL,
    [Venerdì]           bit              NULL,
    Sabato              bit              NULL,
    Domenica            bit              NULL,
    Tutti               bit              NULL,
    Ritenta             int              NULL,
    CONSTRAINT PK_MAIL_HACCP_DESTINATARI PRIMARY KEY (IDDesti)
);

CREATE TABLE MAIL_HACCP_DISPOSITIVI_DESTINATARIO (
    IDDestiDispositivo  uniqueidentifier NOT NULL,
    IDDesti             uniqueidentifier NOT NULL,
    IDDISPOSITIVO       uniqueidentifier NOT NULL,
    CONSTRAINT PK_MAIL_HACCP_DISPOSITIVI_DESTINATARIO PRIMARY KEY (IDDestiDispositivo)
);

-- OAuth token store for Google mail (AlnoTia Mail/gmailDataStore). [used: DBLibraryDati: dtMailToken]
CREATE TABLE MAIL_TOKEN (
    IDTOKEN             nvarchar(250)    NOT NULL,
    TOKEN               nvarchar(max)    NULL,         -- bound NVarChar(50000)
    CONSTRAINT PK_MAIL_TOKEN PRIMARY KEY (IDTOKEN)
);

/* ------------------------------------------------------------------ synoptic maps / total panel control */

-- [used: DBLibraryDati: dtMaps(.Old)]
CREATE TABLE MAPS (
    IDMAP               uniqueidentifier NOT NULL,
    MAPIMAGE            varbinary(max)   NULL,         -- (P) VarBinary; 'image' on old servers
    CONSTRAINT PK_MAPS PRIMARY KEY (IDMAP)
);

CREATE TABLE MAPS_DEVICES (
    IDMAPDEVICE         uniqueidentifier NOT NULL,
    IDMAP               uniqueidentifier NOT NULL,
    TPC_ROW_ID          uniqueidentifier NOT NULL,
    TOP_LOCATION        bigint           NULL,         -- (P) BigInt; read with Convert.ToInt32
    LEFT_LOCATION       bigint           NULL,
    CONSTRAINT PK_MAPS_DEVICES PRIMARY KEY (IDMAPDEVICE)
);

-- [used: DBLibraryDati: dtTPC(.Old)]
CREATE TABLE TPC_HEAD (
    TPC_ID              uniqueidentifier NOT NULL,
    TPC_DESCRI          varchar(1000)    NULL,         -- 'default' row inserted by code
    TPC_ATTIVA          varchar(1)       NULL,         -- 'S'/'N'
    CONSTRAINT PK_TPC_HEAD PRIMARY KEY (TPC_ID)
);

-- [used: DBLibraryDati: dtTPC(.Old), dtMaps(.Old), dtDispositivo(.ConfigureAndArchive,.ConfigureAndArchive.Old)]
CREATE TABLE TPC_ROW (
    TPC_ROW_ID          uniqueidentifier NOT NULL,
    TPC_ID              uniqueidentifier NOT NULL,
    IDDISPOSITIVO       uniqueidentifier NOT NULL,
    POS                 int              NULL,
    CONSTRAINT PK_TPC_ROW PRIMARY KEY (TPC_ROW_ID)
);

CREATE TABLE TPC_ROW_DETAILS (
    TPC_ROW_ID          uniqueidentifier NOT NULL,
    MIS_ID              uniqueidentifier NOT NULL,     -- = DISPOSITIVI_CORRENTI_DETTAGLIO.ID
    MIS_POS             int              NULL,
    MIS_VISIBLE         bit              NULL,
    CONSTRAINT PK_TPC_ROW_DETAILS PRIMARY KEY (TPC_ROW_ID, MIS_ID)
);

-- SD-card instrument list. [used: DBLibraryDati: dtSDCardTPC(.Old) - WTCommandBuilder on SELECT * => PK required]
CREATE TABLE SDCARD_TPC (
    ID                  uniqueidentifier NOT NULL,
    IDDISPOSITIVO       uniqueidentifier NOT NULL,
    POS                 int              NULL,
    DATA_PRIMO          datetime         NULL,         -- (C) (DateTime)
    DATA_ULTIMO         datetime         NULL,
    CONSTRAINT PK_SDCARD_TPC PRIMARY KEY (ID)
);

/* ------------------------------------------------------------------ data sharing configuration */

-- [used: DBLibraryDati: dtDBShareConfig(.Old)]  SELECT TOP 1 SHDATA_ENAB / SHDATA_CONN
CREATE TABLE SHDATA_CONFIG (
    IDSHDATA            uniqueidentifier NOT NULL,
    SHDATA_ENAB         bit              NULL,         -- (C) (bool)
    SHDATA_TIPO         varchar(1)       NULL,         -- 'S' SQL Server / 'A' Access
    SHDATA_CONN         varchar(500)     NULL,
    SHDATA_DBPATH       varchar(500)     NULL,
    SHDATA_DBNAME       varchar(50)      NULL,
    CONSTRAINT PK_SHDATA_CONFIG PRIMARY KEY (IDSHDATA)
);

/* =====================================================================================
   SEPARATE DATABASE (not ALNOTIA): created at run time by dtDBShare.CreateDBSQL
   (USE [master]; CREATE DATABASE [<name>] ON PRIMARY (...mdf) LOG ON (...ldf)) or by copying an
   Access template (.mdb) in CreateDBACCESS. DDL copied from dtDBShare.cs (D). No key; code does
   UPDATE/DELETE ... WHERE (ID=@ID).
   ===================================================================================== */
-- CREATE TABLE [SHARED_DATA](
--     [ID] [uniqueidentifier] NULL,
--     [NodeName] [varchar](255) COLLATE Latin1_General_CI_AS NULL,
--     [COM] [varchar](10) COLLATE Latin1_General_CI_AS NULL,
--     [Address] [int] NULL,
--     [InstrumentType] [varchar](100) COLLATE Latin1_General_CI_AS NULL,
--     [InstrumentDescri] [varchar](500) COLLATE Latin1_General_CI_AS NULL,   -- 255 in the Access DDL
--     [ParName] [varchar](100) COLLATE Latin1_General_CI_AS NULL,
--     [UoM] [varchar](10) COLLATE Latin1_General_CI_AS NULL,
--     [Val] [float] NULL ) ON [PRIMARY]

/* =====================================================================================
   SEED: release, rights, user admin with an empty password (cryptSupport.decript('') == ''),
   configuration, the node of the example Configurazione.xml with one Modbus TCP endpoint
   (127.0.0.1:5020), one Modbus TCP instrument model and one instrument of that model (unit 1),
   whose measure T1 (holding register 10) has an upper limit of 700, whose alarm AL1 is bit 0 of
   register 11, on the TPC; mail through 127.0.0.1:2525.
   ===================================================================================== */
INSERT INTO DBREL (DBREL) VALUES ('2025.09.01');
INSERT INTO AUTORIZZAZIONI (IDAUTORIZZAZIONE, DESCRI) VALUES (0,'Amministratore');
INSERT INTO AUTORIZZAZIONI (IDAUTORIZZAZIONE, DESCRI) VALUES (1,'Configura');
INSERT INTO AUTORIZZAZIONI (IDAUTORIZZAZIONE, DESCRI) VALUES (3,'Monitoraggio');
INSERT INTO AUTORIZZAZIONI (IDAUTORIZZAZIONE, DESCRI) VALUES (4,'Comando');
INSERT INTO AUTORIZZAZIONI (IDAUTORIZZAZIONE, DESCRI) VALUES (5,'EliminaNodo');
INSERT INTO UTENTI (IDUTENTE, COGNOME, NOME, LOGIN, PASSWORD, INUSO)
     VALUES ('11111111-1111-1111-1111-111111111111','Admin','System','admin','','S');
INSERT INTO UTENTI_AUTORIZZAZIONI (IDUTENTE, IDAUTORIZZAZIONE) VALUES ('11111111-1111-1111-1111-111111111111',0);
INSERT INTO UTENTI_AUTORIZZAZIONI (IDUTENTE, IDAUTORIZZAZIONE) VALUES ('11111111-1111-1111-1111-111111111111',1);
INSERT INTO UTENTI_AUTORIZZAZIONI (IDUTENTE, IDAUTORIZZAZIONE) VALUES ('11111111-1111-1111-1111-111111111111',3);
INSERT INTO UTENTI_AUTORIZZAZIONI (IDUTENTE, IDAUTORIZZAZIONE) VALUES ('11111111-1111-1111-1111-111111111111',4);
INSERT INTO TNET_CONFIG (SDCard_Attiva, SDCard_PathDefault, TNET_DurataStorico, ALLARME_ACUSTICO, WS_LANG) VALUES (1,'',7,'N','EN');

-- node (defaults as in pnlNodo.Nuovo) and its Modbus TCP endpoint
INSERT INTO NODI (IDNODO,NOME,DESCRI,T_EV_LENTI,T_EV_VELOCI,T_SALVATAGGIO,T_RINFRESCO,T_ATTESA_RISPOSTA,T_RITARDO,INUSO,ALLARME_ACUSTICO,ALLARME_RELE,ALLARME_RITARDO,DEBUG_SERIAL_MSG)
     VALUES ('a1a1a1a1-0000-4000-8000-000000000001','NODE1','',30,20,15,10,3,1000,'S','N','N',0,'N');
INSERT INTO NODI_INDIRIZZIIP (ID, IDNODO, NOME, INDIRIZZOIP, PORTA)
     VALUES ('a1a1a1a1-0000-4000-8000-0000000000e1','a1a1a1a1-0000-4000-8000-000000000001','TCP1','127.0.0.1',5020);

-- instrument model: series, module, descriptions (EN, and IT for the example configuration's language), variables, Modbus registers 10 to 12
INSERT INTO SERIE (IDSERIE, ACRONIMO) VALUES ('a1a1a1a1-0000-4000-8000-0000000000a1','MBT');
INSERT INTO MODULI (IDMODULO, IDSERIE, ACRONIMO, INUSO, ALLARME, SETUP, CICLI, HAVE_PROT, HAVE_SDCARD, HAVE_MOD, HACCP_CONSENTITO, HAVE_TNET, HAVE_MODBUS, IDMODBUS)
     VALUES ('a1a1a1a1-0000-4000-8000-0000000000b1','a1a1a1a1-0000-4000-8000-0000000000a1','MBT-2','S','N','N','S','S','N','N','S','N','S','a1a1a1a1-0000-4000-8000-0000000000c1');
INSERT INTO MODULI_DESCRI (IDMODULO, IDLINGUA, DESCRI) VALUES ('a1a1a1a1-0000-4000-8000-0000000000b1','EN','Modbus TCP transmitter, 2 measures');
INSERT INTO MODULI_DESCRI (IDMODULO, IDLINGUA, DESCRI) VALUES ('a1a1a1a1-0000-4000-8000-0000000000b1','IT','Trasmettitore Modbus TCP, 2 misure');
INSERT INTO VARIABILI (IDVAR, NOME, DESCRI, TIPO, TIPO_VAR, VALCOSTANTE) VALUES ('a1a1a1a1-0000-4000-8000-0000000000d1','T1','Measure 1','M','M',NULL);
INSERT INTO VARIABILI (IDVAR, NOME, DESCRI, TIPO, TIPO_VAR, VALCOSTANTE) VALUES ('a1a1a1a1-0000-4000-8000-0000000000d2','T2','Measure 2','M','M',NULL);
INSERT INTO VARIABILI (IDVAR, NOME, DESCRI, TIPO, TIPO_VAR, VALCOSTANTE) VALUES ('a1a1a1a1-0000-4000-8000-0000000000d3','AL1','Alarm 1','A','B',NULL);
INSERT INTO VARIABILI (IDVAR, NOME, DESCRI, TIPO, TIPO_VAR, VALCOSTANTE) VALUES ('a1a1a1a1-0000-4000-8000-0000000000d4','SP1','Set point 1','P','M',NULL);
INSERT INTO DETTAGLIO_DESCRI (IDDESCRI, IDLINGUA, DESCRI) VALUES ('a1a1a1a1-0000-4000-8000-0000000000f1','EN','Measure 1');
INSERT INTO DETTAGLIO_DESCRI (IDDESCRI, IDLINGUA, DESCRI) VALUES ('a1a1a1a1-0000-4000-8000-0000000000f2','EN','Measure 2');
INSERT INTO DETTAGLIO_DESCRI (IDDESCRI, IDLINGUA, DESCRI) VALUES ('a1a1a1a1-0000-4000-8000-0000000000f1','IT','Misura 1');
INSERT INTO DETTAGLIO_DESCRI (IDDESCRI, IDLINGUA, DESCRI) VALUES ('a1a1a1a1-0000-4000-8000-0000000000f2','IT','Misura 2');
INSERT INTO DETTAGLIO_DESCRI (IDDESCRI, IDLINGUA, DESCRI) VALUES ('a1a1a1a1-0000-4000-8000-0000000000f3','EN','Alarm 1');
INSERT INTO DETTAGLIO_DESCRI (IDDESCRI, IDLINGUA, DESCRI) VALUES ('a1a1a1a1-0000-4000-8000-0000000000f4','EN','Set point 1');
INSERT INTO DETTAGLIO_DESCRI (IDDESCRI, IDLINGUA, DESCRI) VALUES ('a1a1a1a1-0000-4000-8000-0000000000f3','IT','Allarme 1');
INSERT INTO DETTAGLIO_DESCRI (IDDESCRI, IDLINGUA, DESCRI) VALUES ('a1a1a1a1-0000-4000-8000-0000000000f4','IT','Set point 1');
INSERT INTO MODULI_DETTAGLIO (ID, IDMODULO, NOME, IDDESCRI, TIPO, IMPOSTAZIONI, FROMSTRUM, TOSTRUM, IDVAR, UDM, DECIMALI, VISUALIZZA, SALVA, PRINCIPALE, VAL_MAX, RITARDO_ALLARME, ORDINE_VIS, SALVA_LOG, HACCP_CONSENTITO, HACCP_DEFAULT, AS_ALARM, CAN_CUSTOM_DESCRI, PROTOCOL, MODBUS_RW, DISPLAYNR)
     VALUES ('a1a1a1a1-0000-4000-8000-000000000101','a1a1a1a1-0000-4000-8000-0000000000b1','T1','a1a1a1a1-0000-4000-8000-0000000000f1','M','N','S','N','a1a1a1a1-0000-4000-8000-0000000000d1','mV',0,'S','S','S',700,0,1,'S','S','N','N','N','M','R',1);
INSERT INTO MODULI_DETTAGLIO (ID, IDMODULO, NOME, IDDESCRI, TIPO, IMPOSTAZIONI, FROMSTRUM, TOSTRUM, IDVAR, UDM, DECIMALI, VISUALIZZA, SALVA, PRINCIPALE, VAL_MAX, RITARDO_ALLARME, ORDINE_VIS, SALVA_LOG, HACCP_CONSENTITO, HACCP_DEFAULT, AS_ALARM, CAN_CUSTOM_DESCRI, PROTOCOL, MODBUS_RW, DISPLAYNR)
     VALUES ('a1a1a1a1-0000-4000-8000-000000000102','a1a1a1a1-0000-4000-8000-0000000000b1','T2','a1a1a1a1-0000-4000-8000-0000000000f2','M','N','S','N','a1a1a1a1-0000-4000-8000-0000000000d2','mV',0,'S','S','N',NULL,0,2,'S','S','N','N','N','M','R',2);
-- the alarm AL1 (bit 0 of register 11, shown after its delay of a minute, mailed a minute later) and the set point SP1 (read from and written to register 12; the cycles program it)
INSERT INTO MODULI_DETTAGLIO (ID, IDMODULO, NOME, IDDESCRI, TIPO, IMPOSTAZIONI, FROMSTRUM, TOSTRUM, IDVAR, UDM, DECIMALI, VISUALIZZA, SALVA, PRINCIPALE, VAL_MAX, RITARDO_ALLARME, ORDINE_VIS, SALVA_LOG, HACCP_CONSENTITO, HACCP_DEFAULT, AS_ALARM, CAN_CUSTOM_DESCRI, PROTOCOL, MODBUS_RW)
     VALUES ('a1a1a1a1-0000-4000-8000-000000000103','a1a1a1a1-0000-4000-8000-0000000000b1','AL1','a1a1a1a1-0000-4000-8000-0000000000f3','A','N','S','N','a1a1a1a1-0000-4000-8000-0000000000d3','',0,'S','S','N',NULL,1,3,'S','N','N','N','N','M','R');
INSERT INTO MODULI_DETTAGLIO (ID, IDMODULO, NOME, IDDESCRI, TIPO, IMPOSTAZIONI, FROMSTRUM, TOSTRUM, IDVAR, UDM, DECIMALI, VISUALIZZA, SALVA, PRINCIPALE, VAL_MIN, VAL_MAX, VAL_DEFAULT, STEP, RITARDO_ALLARME, ORDINE_VIS, SALVA_LOG, HACCP_CONSENTITO, HACCP_DEFAULT, AS_ALARM, CAN_CUSTOM_DESCRI, PROTOCOL, MODBUS_RW)
     VALUES ('a1a1a1a1-0000-4000-8000-000000000104','a1a1a1a1-0000-4000-8000-0000000000b1','SP1','a1a1a1a1-0000-4000-8000-0000000000f4','P','S','N','S','a1a1a1a1-0000-4000-8000-0000000000d4','mV',0,'S','N','N',0,1000,500,1,0,4,'N','N','N','N','N','M','W');
INSERT INTO MODBUS_REGISTER (ID, IDMODBUS, IDVAR, NOME, DESCRI, DEVICE_DATATYPE, TNET_DATATYPE, REGISTER, WORD_BIT, RW, COEFF, GRPBY, CMDREAD, CMDWRITE)
     VALUES ('a1a1a1a1-0000-4000-8000-000000000201','a1a1a1a1-0000-4000-8000-0000000000c1','a1a1a1a1-0000-4000-8000-0000000000d1','T1','Measure 1','UINT','DEC',10,NULL,'R',1,1,3,NULL);
INSERT INTO MODBUS_REGISTER (ID, IDMODBUS, IDVAR, NOME, DESCRI, DEVICE_DATATYPE, TNET_DATATYPE, REGISTER, WORD_BIT, RW, COEFF, GRPBY, CMDREAD, CMDWRITE)
     VALUES ('a1a1a1a1-0000-4000-8000-000000000202','a1a1a1a1-0000-4000-8000-0000000000c1','a1a1a1a1-0000-4000-8000-0000000000d2','T2','Measure 2','UINT','DEC',11,NULL,'R',1,1,3,NULL);
INSERT INTO MODBUS_REGISTER (ID, IDMODBUS, IDVAR, NOME, DESCRI, DEVICE_DATATYPE, TNET_DATATYPE, REGISTER, WORD_BIT, RW, COEFF, GRPBY, CMDREAD, CMDWRITE)
     VALUES ('a1a1a1a1-0000-4000-8000-000000000203','a1a1a1a1-0000-4000-8000-0000000000c1','a1a1a1a1-0000-4000-8000-0000000000d3','AL1','Alarm 1','BIT','BIT',11,0,'R',1,1,3,NULL);
INSERT INTO MODBUS_REGISTER (ID, IDMODBUS, IDVAR, NOME, DESCRI, DEVICE_DATATYPE, TNET_DATATYPE, REGISTER, WORD_BIT, RW, COEFF, GRPBY, CMDREAD, CMDWRITE)
     VALUES ('a1a1a1a1-0000-4000-8000-000000000204','a1a1a1a1-0000-4000-8000-0000000000c1','a1a1a1a1-0000-4000-8000-0000000000d4','SP1','Set point 1','UINT','DEC',12,NULL,'RW',1,1,3,6);
-- the proprietary-protocol catalogue of the model: one monitoring command reading T1
INSERT INTO COMANDI (IDCOMANDO, CODICE, TIPOAPP, DESCRI, ACRONIMO, TIPOCOM, NRSEQ) VALUES ('a1a1a1a1-0000-4000-8000-000000000301','RD',1,'Read measures','MBT','L',1);
INSERT INTO COMANDI_SERIE (IDCOMANDO, IDSERIE) VALUES ('a1a1a1a1-0000-4000-8000-000000000301','a1a1a1a1-0000-4000-8000-0000000000a1');
INSERT INTO PROTOCOLLO (IDPROTOCOLLO, IDCOMANDO, TIPOPROTOCOLLO, LUNGHEZZA, INIZIOCHKSUM, LUNGHCHKSUM) VALUES ('a1a1a1a1-0000-4000-8000-000000000401','a1a1a1a1-0000-4000-8000-000000000301','R',4,0,0);
INSERT INTO ELEMENTO_PROTOCOLLO (IDELEMENTO, IDPROTOCOLLO, NR_STRING, INIZIO, LUNGHEZZA, CODIFICA, TIPO, DESCRI, DEFAULT_VALUE) VALUES ('a1a1a1a1-0000-4000-8000-000000000501','a1a1a1a1-0000-4000-8000-000000000401',0,0,4,'H','i','T1','0');
INSERT INTO ELEMENTI_VARIABILI (IDELEMENTO, IDVAR, COEFF_MOLT) VALUES ('a1a1a1a1-0000-4000-8000-000000000501','a1a1a1a1-0000-4000-8000-0000000000d1',1);

-- one instrument of that model on the node's Modbus TCP endpoint, unit 1, with HACCP on for its two measures
INSERT INTO DISPOSITIVI_CORRENTI (IDDISPOSITIVO, IDMODULO, IDNODO, PORTA, INDIRIZZO_NR, DESCRI, [NOTE], ABILITATO, RITARDO_ALLARME, MONITORAGGIO, STATO, IS_IO, IS_SETUP, IS_SDCARD, SERIAL_NR, HAVE_MOD, HACCP_CONSENTITO, HACCP_ABILITATO, MODBUS_ABILITATO, MODBUS_TCPIP, EXTRAINFOMAIL_ABILITATO)
     VALUES ('a1a1a1a1-0000-4000-8000-000000000601','a1a1a1a1-0000-4000-8000-0000000000b1','a1a1a1a1-0000-4000-8000-000000000001','a1a1a1a1-0000-4000-8000-0000000000e1',1,'MBT-2 line 1','','S',0,'S','10','N','N','N','','N','S','S','S','S','N');
INSERT INTO DISPOSITIVI_CORRENTI_DETTAGLIO (ID, IDDISPOSITIVO, NOME, IDDESCRI, TIPO, IMPOSTAZIONI, FROMSTRUM, TOSTRUM, IDVAR, UDM, DECIMALI, VISUALIZZA, SALVA, PRINCIPALE, VAL_MAX, RITARDO_ALLARME, STATO, ORDINE_VIS, SALVA_LOG, HACCP_CONSENTITO, HACCP_ABILITATO, AS_ALARM, CAN_CUSTOM_DESCRI, EXTRAINFOMAIL_ABILITATO, SHARED_DATA, DISPLAYNR)
     VALUES ('a1a1a1a1-0000-4000-8000-000000000701','a1a1a1a1-0000-4000-8000-000000000601','T1','a1a1a1a1-0000-4000-8000-0000000000f1','M','N','S','N','a1a1a1a1-0000-4000-8000-0000000000d1','mV',0,'S','S','S',700,0,'10',1,'S','S',1,'N','N',0,0,1);
INSERT INTO DISPOSITIVI_CORRENTI_DETTAGLIO (ID, IDDISPOSITIVO, NOME, IDDESCRI, TIPO, IMPOSTAZIONI, FROMSTRUM, TOSTRUM, IDVAR, UDM, DECIMALI, VISUALIZZA, SALVA, PRINCIPALE, VAL_MAX, RITARDO_ALLARME, STATO, ORDINE_VIS, SALVA_LOG, HACCP_CONSENTITO, HACCP_ABILITATO, AS_ALARM, CAN_CUSTOM_DESCRI, EXTRAINFOMAIL_ABILITATO, SHARED_DATA, DISPLAYNR)
     VALUES ('a1a1a1a1-0000-4000-8000-000000000702','a1a1a1a1-0000-4000-8000-000000000601','T2','a1a1a1a1-0000-4000-8000-0000000000f2','M','N','S','N','a1a1a1a1-0000-4000-8000-0000000000d2','mV',0,'S','S','N',NULL,0,'10',2,'S','S',1,'N','N',0,0,2);
INSERT INTO DISPOSITIVI_CORRENTI_DETTAGLIO (ID, IDDISPOSITIVO, NOME, IDDESCRI, TIPO, IMPOSTAZIONI, FROMSTRUM, TOSTRUM, IDVAR, UDM, DECIMALI, VISUALIZZA, SALVA, PRINCIPALE, VAL_MAX, RITARDO_ALLARME, VALORE, STATO, ORDINE_VIS, SALVA_LOG, HACCP_CONSENTITO, HACCP_ABILITATO, AS_ALARM, CAN_CUSTOM_DESCRI, EXTRAINFOMAIL_ABILITATO, SHARED_DATA)
     VALUES ('a1a1a1a1-0000-4000-8000-000000000703','a1a1a1a1-0000-4000-8000-000000000601','AL1','a1a1a1a1-0000-4000-8000-0000000000f3','A','N','S','N','a1a1a1a1-0000-4000-8000-0000000000d3','',0,'S','S','N',NULL,1,0,'10',3,'S','N',0,'N','N',0,0);
INSERT INTO DISPOSITIVI_CORRENTI_DETTAGLIO (ID, IDDISPOSITIVO, NOME, IDDESCRI, TIPO, IMPOSTAZIONI, FROMSTRUM, TOSTRUM, IDVAR, UDM, DECIMALI, VISUALIZZA, SALVA, PRINCIPALE, VAL_MIN, VAL_MAX, RITARDO_ALLARME, STATO, ORDINE_VIS, SALVA_LOG, HACCP_CONSENTITO, HACCP_ABILITATO, AS_ALARM, CAN_CUSTOM_DESCRI, EXTRAINFOMAIL_ABILITATO, SHARED_DATA)
     VALUES ('a1a1a1a1-0000-4000-8000-000000000704','a1a1a1a1-0000-4000-8000-000000000601','SP1','a1a1a1a1-0000-4000-8000-0000000000f4','P','S','N','S','a1a1a1a1-0000-4000-8000-0000000000d4','mV',0,'S','N','N',0,1000,0,'10',4,'N','N',0,'N','N',0,0);
-- the TPC (landing panel) as its wizard writes it: one active panel with the instrument, its measures in DISPLAYNR order
INSERT INTO TPC_HEAD (TPC_ID, TPC_DESCRI, TPC_ATTIVA) VALUES ('a1a1a1a1-0000-4000-8000-000000000901','default','S');
INSERT INTO TPC_ROW (TPC_ROW_ID, TPC_ID, IDDISPOSITIVO, POS) VALUES ('a1a1a1a1-0000-4000-8000-000000000911','a1a1a1a1-0000-4000-8000-000000000901','a1a1a1a1-0000-4000-8000-000000000601',0);
INSERT INTO TPC_ROW_DETAILS (TPC_ROW_ID, MIS_POS, MIS_ID, MIS_VISIBLE) VALUES ('a1a1a1a1-0000-4000-8000-000000000911',0,'a1a1a1a1-0000-4000-8000-000000000701',1);
INSERT INTO TPC_ROW_DETAILS (TPC_ROW_ID, MIS_POS, MIS_ID, MIS_VISIBLE) VALUES ('a1a1a1a1-0000-4000-8000-000000000911',1,'a1a1a1a1-0000-4000-8000-000000000702',1);

-- an SD-card datalogger model, under the id the SD Card import reads its files by: files <serial, 5 characters><number, 3 digits>.P2E;
-- its one measure under the descriptor the import logs the readings with (SD Card -> Automatico/Manuale creates an instrument per serial)
INSERT INTO MODULI (IDMODULO, ACRONIMO, INUSO, ALLARME, SETUP, CICLI, HAVE_PROT, HAVE_SDCARD, HAVE_MOD, HACCP_CONSENTITO, HAVE_TNET, HAVE_MODBUS)
     VALUES ('56f6e3e9-9b9d-42a4-a451-fd06429f0227','SDL-1','S','N','N','N','N','S','N','N','N','N');
INSERT INTO MODULI_DESCRI (IDMODULO, IDLINGUA, DESCRI) VALUES ('56f6e3e9-9b9d-42a4-a451-fd06429f0227','EN','SD-card datalogger, 1 measure');
INSERT INTO MODULI_DESCRI (IDMODULO, IDLINGUA, DESCRI) VALUES ('56f6e3e9-9b9d-42a4-a451-fd06429f0227','IT','Datalogger con SD card, 1 misura');
INSERT INTO SDCARD_EXT (IDMODULO, ESTENSIONE) VALUES ('56f6e3e9-9b9d-42a4-a451-fd06429f0227','P2E');
INSERT INTO VARIABILI (IDVAR, NOME, DESCRI, TIPO, TIPO_VAR, VALCOSTANTE) VALUES ('a1a1a1a1-0000-4000-8000-0000000000d5','TA','Room temperature','M','M',NULL);
INSERT INTO DETTAGLIO_DESCRI (IDDESCRI, IDLINGUA, DESCRI) VALUES ('14224a68-1a41-4933-8c80-fff72892ad36','EN','Room temperature');
INSERT INTO DETTAGLIO_DESCRI (IDDESCRI, IDLINGUA, DESCRI) VALUES ('14224a68-1a41-4933-8c80-fff72892ad36','IT','Temperatura ambiente');
INSERT INTO MODULI_DETTAGLIO (ID, IDMODULO, NOME, IDDESCRI, TIPO, IMPOSTAZIONI, FROMSTRUM, TOSTRUM, IDVAR, UDM, DECIMALI, VISUALIZZA, SALVA, PRINCIPALE, VAL_MAX, RITARDO_ALLARME, ORDINE_VIS, SALVA_LOG, HACCP_CONSENTITO, HACCP_DEFAULT, AS_ALARM, CAN_CUSTOM_DESCRI, DISPLAYNR)
     VALUES ('a1a1a1a1-0000-4000-8000-000000000105','56f6e3e9-9b9d-42a4-a451-fd06429f0227','TA','14224a68-1a41-4933-8c80-fff72892ad36','M','N','S','N','a1a1a1a1-0000-4000-8000-0000000000d5','°C',1,'S','S','S',NULL,0,1,'S','N','N','N','N',1);

-- mail server: the SMTP stand-in
INSERT INTO MAIL_INFO (IDMail, Mittente, Path_Log, ServerName, Aut, Usr, Pwd, IDNODO_SERVER, Porta, SSLEnable, OAuthEnable, OAuthService, OAuthTimeOut)
     VALUES (1,'alnotia@localhost','','127.0.0.1',0,'','','a1a1a1a1-0000-4000-8000-000000000001',2525,0,0,'',30);
-- one alarm-mail recipient, every day at any hour (day flags stored negated: 0 = sent that day)
INSERT INTO MAIL_DESTINATARI (IDDesti, Destinatario, AbilitoAllarmi, RientroAllarmi, RitardoRientro, OraInizioEsclusione, OraFineEsclusione, [Lunedì], [Martedì], [Mercoledì], [Giovedì], [Venerdì], Sabato, Domenica, FasceOrarieEsclusione, FasceGiornaliere)
     VALUES ('a1a1a1a1-0000-4000-8000-000000000801','operator@localhost',1,1,0,NULL,NULL,0,0,0,0,0,0,0,0,1);
