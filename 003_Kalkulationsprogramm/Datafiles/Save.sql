-- Leere Speicherdatei: eine Zeile in Save je gespeicherter Kalkulation, ihre Variablen, Texte und Sonderartikel mit deren ID.
-- sqlite3 Save.db3 < Save.sql

CREATE TABLE Save (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Customer TEXT,
    BuildingProject TEXT,
    Chimney TEXT,
    Date TEXT,
    DiscountChimney NUMERIC,
    DiscountChimneyTop NUMERIC,
    FreightChimney NUMERIC,
    FreightChimneyTop NUMERIC,
    Created TEXT
);

CREATE TABLE Input (
    ID INTEGER NOT NULL,
    [Key] TEXT NOT NULL,
    ValueString TEXT,
    PRIMARY KEY (ID, [Key])
);

CREATE TABLE InputText (
    ID INTEGER NOT NULL,
    [Key] TEXT NOT NULL,
    ValueString TEXT,
    PRIMARY KEY (ID, [Key])
);

CREATE TABLE DtoPosition (
    ID INTEGER NOT NULL,
    Articlenumber TEXT NOT NULL,
    Description TEXT,
    Quantity REAL NOT NULL,
    PRIMARY KEY (ID, Articlenumber)
);
