-- Schema of the QuataNo database (SQLite), the tables of the QuataNoEntities model.
CREATE TABLE Incubadora (
    IdIncubadora INTEGER PRIMARY KEY AUTOINCREMENT,
    Nombre TEXT,
    Descripcion TEXT,
    FechaCreacion DATETIME NOT NULL,
    FechaActualizacion DATETIME NOT NULL,
    Habilitado BIT NOT NULL,
    EsBorrado BIT NOT NULL
);
CREATE TABLE Rol (
    IdRol INTEGER PRIMARY KEY AUTOINCREMENT,
    Nombre TEXT,
    Descripcion TEXT,
    FechaCreacion DATETIME NOT NULL,
    FechaActualizacion DATETIME NOT NULL,
    Habilitado BIT NOT NULL,
    EsBorrado BIT NOT NULL
);
CREATE TABLE TipoCatalogo (
    IdTipoCatalogo INTEGER PRIMARY KEY AUTOINCREMENT,
    Nombre TEXT,
    FechaCreacion DATETIME NOT NULL,
    FechaActualizacion DATETIME NOT NULL,
    Habilitado BIT NOT NULL,
    EsBorrado BIT NOT NULL
);
CREATE TABLE Usuario (
    IdUsuario INTEGER PRIMARY KEY AUTOINCREMENT,
    IdRol INTEGER NOT NULL,
    Nombre TEXT,
    Identificacion TEXT,
    TipoIdentificacion INTEGER NOT NULL,
    Username TEXT,
    Password TEXT,
    PasswordSalt TEXT,
    Email TEXT,
    FechaCreacion DATETIME NOT NULL,
    FechaActualizacion DATETIME NOT NULL,
    Habilitado BIT NOT NULL,
    EsBorrado BIT NOT NULL,
    FOREIGN KEY (IdRol) REFERENCES Rol (IdRol)
);
CREATE TABLE Parametro (
    IdParametro INTEGER PRIMARY KEY AUTOINCREMENT,
    Codigo TEXT,
    Valor1 TEXT,
    Valor2 TEXT,
    Valor3 TEXT,
    FechaCreacion DATETIME NOT NULL,
    FechaActualizacion DATETIME NOT NULL,
    Habilitado BIT NOT NULL,
    EsBorrado BIT NOT NULL
);
CREATE TABLE Cliente (
    IdCliente INTEGER PRIMARY KEY AUTOINCREMENT,
    Identificacion TEXT,
    TipoIdentificacion INTEGER NOT NULL,
    Nombre TEXT,
    Ciudad TEXT,
    Telefono TEXT,
    Direccion TEXT,
    FechaCreacion DATETIME NOT NULL,
    FechaActualizacion DATETIME NOT NULL,
    Habilitado BIT NOT NULL,
    EsBorrado BIT NOT NULL
);
CREATE TABLE Lote (
    IdLote INTEGER PRIMARY KEY AUTOINCREMENT,
    IdGalpon INTEGER NOT NULL,
    IdIncubadora INTEGER NOT NULL,
    IdUsuario INTEGER NOT NULL,
    Lote1 INTEGER NOT NULL,
    Anio INTEGER NOT NULL,
    CantidadPollos INTEGER NOT NULL,
    Raza INTEGER NOT NULL,
    TipoPollo INTEGER NOT NULL,
    AreaActualGalpon DECIMAL(18,4) NOT NULL,
    Codigo TEXT,
    OrdenProduccion TEXT,
    Nombre TEXT,
    Descripcion TEXT,
    LoteReproductoras TEXT,
    CostoPolloBB DECIMAL(18,4) NOT NULL,
    FechaCreacion DATETIME NOT NULL,
    FechaFinalizacion DATETIME NOT NULL,
    FechaActualizacion DATETIME NOT NULL,
    EsLoteAbierto BIT NOT NULL,
    Habilitado BIT NOT NULL,
    EsBorrado BIT NOT NULL,
    FOREIGN KEY (IdGalpon) REFERENCES Galpon (IdGalpon),
    FOREIGN KEY (IdIncubadora) REFERENCES Incubadora (IdIncubadora),
    FOREIGN KEY (IdUsuario) REFERENCES Usuario (IdUsuario)
);
CREATE TABLE Auditoria (
    IdAuditoria INTEGER PRIMARY KEY AUTOINCREMENT,
    Usuario TEXT,
    Transaccion TEXT,
    FechaCreacion DATETIME,
    EsProcesado BIT,
    NombreTabla TEXT,
    ClavePrimaria TEXT,
    ValorClavePrimaria TEXT,
    ColumnasModificadas TEXT,
    RegistroAnterior TEXT,
    RegistroNuevo TEXT
);
CREATE TABLE Catalogo (
    IdCatalogo INTEGER PRIMARY KEY AUTOINCREMENT,
    IdTipoCatalogo INTEGER NOT NULL,
    IdPadre INTEGER,
    Nombre TEXT,
    Descripcion TEXT,
    Valor TEXT,
    FechaCreacion DATETIME NOT NULL,
    FechaActualizacion DATETIME NOT NULL,
    Habilitado BIT NOT NULL,
    EsBorrado BIT NOT NULL
);
CREATE TABLE Galpon (
    IdGalpon INTEGER PRIMARY KEY AUTOINCREMENT,
    Nombre TEXT,
    Descripcion TEXT,
    Abreviatura TEXT,
    Area DECIMAL(18,4) NOT NULL,
    Clima INTEGER NOT NULL,
    CodigoInternoBodega TEXT,
    Bodega TEXT,
    CodigoArticuloDordalix TEXT,
    IdGalponero INTEGER NOT NULL,
    IdSupervisor INTEGER NOT NULL,
    FechaCreacion DATETIME NOT NULL,
    FechaActualizacion DATETIME NOT NULL,
    Habilitado BIT NOT NULL,
    EsBorrado BIT NOT NULL
);
CREATE TABLE DatosDordalix (
    IdDatosDordalix INTEGER PRIMARY KEY AUTOINCREMENT,
    Codemp TEXT,
    Tiporg TEXT,
    Numdoc TEXT,
    Codart TEXT,
    Numren INTEGER NOT NULL,
    Tipdoc TEXT,
    Codalm TEXT,
    Coduni TEXT,
    Cantot DECIMAL(18,4) NOT NULL,
    Cosuni DECIMAL(18,4) NOT NULL,
    Costot DECIMAL(18,4) NOT NULL,
    Totven DECIMAL(18,4) NOT NULL,
    Codcli TEXT,
    Codven TEXT,
    Codusu TEXT,
    Codmon TEXT,
    Codcen TEXT,
    Ordenproduccion TEXT,
    Numite INTEGER NOT NULL,
    Nomart TEXT,
    Cantid DECIMAL(18,4) NOT NULL,
    Preuni DECIMAL(18,4) NOT NULL,
    Totren DECIMAL(18,4) NOT NULL,
    Codiva TEXT,
    Valcot INTEGER NOT NULL,
    Totext DECIMAL(18,4) NOT NULL,
    EsInsertadoDordalix BIT NOT NULL,
    FechaCreacion DATETIME NOT NULL,
    FechaActualizacion DATETIME NOT NULL,
    EsBorrado BIT NOT NULL
);
CREATE TABLE Venta (
    IdVenta INTEGER PRIMARY KEY AUTOINCREMENT,
    IdCliente INTEGER NOT NULL,
    IdLote INTEGER NOT NULL,
    FechaVenta DATETIME NOT NULL,
    CantidadPollos INTEGER NOT NULL,
    NumeroPedido TEXT,
    PesoVivo DECIMAL(18,4) NOT NULL,
    DiaCrianza INTEGER NOT NULL,
    PromedioPeso DECIMAL(18,4) NOT NULL,
    PrecioLibra DECIMAL(18,4) NOT NULL,
    ValorTotal DECIMAL(18,4) NOT NULL,
    TipoPollo INTEGER NOT NULL,
    UnidadPeso INTEGER NOT NULL,
    OrdenProduccion TEXT,
    FechaCreacion DATETIME NOT NULL,
    FechaActualizacion DATETIME NOT NULL,
    EsBorrado BIT NOT NULL,
    FOREIGN KEY (IdLote) REFERENCES Lote (IdLote),
    FOREIGN KEY (IdCliente) REFERENCES Cliente (IdCliente)
);
CREATE TABLE DetalleLote (
    IdDetalleLote INTEGER PRIMARY KEY AUTOINCREMENT,
    IdLote INTEGER NOT NULL,
    Edad INTEGER NOT NULL,
    Dia TEXT,
    Fecha DATETIME NOT NULL,
    IdGalponero INTEGER NOT NULL,
    Secos INTEGER NOT NULL,
    Asciticos INTEGER NOT NULL,
    Descartes INTEGER NOT NULL,
    Eliminados INTEGER NOT NULL,
    MortalidadDiaria INTEGER NOT NULL,
    MortalidadAcumulada INTEGER NOT NULL,
    PorcentajeMortalidadDiaria DECIMAL(18,4) NOT NULL,
    PorcentajeMortalidadAcumulada DECIMAL(18,4) NOT NULL,
    SaldoPollos INTEGER NOT NULL,
    Sacos DECIMAL(18,4) NOT NULL,
    GramosDia INTEGER NOT NULL,
    AcumuladoGramosDia INTEGER NOT NULL,
    Ingreso DECIMAL(18,4) NOT NULL,
    TipoAlimento INTEGER NOT NULL,
    AcumuladoIngresos DECIMAL(18,4) NOT NULL,
    ConsumoB1 DECIMAL(18,4) NOT NULL,
    TipoAlimentoB1 INTEGER NOT NULL,
    ConsumoB2 DECIMAL(18,4) NOT NULL,
    TipoAlimentoB2 INTEGER NOT NULL,
    ConsumoB3 DECIMAL(18,4) NOT NULL,
    TipoAlimentoB3 INTEGER NOT NULL,
    ConsumoB4 DECIMAL(18,4) NOT NULL,
    TipoAlimentoB4 INTEGER NOT NULL,
    CatalogoAlimento INTEGER NOT NULL,
    ConsumoAlimentoComercial INTEGER NOT NULL,
    TipoAlimentoComercial INTEGER NOT NULL,
    ConsumoDiaSacosRegistro DECIMAL(18,4) NOT NULL,
    ConsumoAcumulado DECIMAL(18,4) NOT NULL,
    Saldo DECIMAL(18,4) NOT NULL,
    TomaFisicaSilosSacos INTEGER NOT NULL,
    GramosRegistro INTEGER NOT NULL,
    ConsumoAcumuladoRealGramos INTEGER NOT NULL,
    ConsumoSacosTomaFisica DECIMAL(18,4) NOT NULL,
    GramosTomaFisica INTEGER NOT NULL,
    ConsumoAcumuladoTomaFisicaGramos DECIMAL(18,4) NOT NULL,
    PorcentajeConsumoReferencia DECIMAL(18,4) NOT NULL,
    PesoMachos DECIMAL(18,4) NOT NULL,
    PesoHembras DECIMAL(18,4) NOT NULL,
    DiferenciaMaHe DECIMAL(18,4) NOT NULL,
    PesoMixto DECIMAL(18,4) NOT NULL,
    GananciaDia DECIMAL(18,4) NOT NULL,
    DatosBalanzaCV DECIMAL(18,4) NOT NULL,
    DatosBalanzaPP DECIMAL(18,4) NOT NULL,
    DatosBalanzaP DECIMAL(18,4) NOT NULL,
    DatosBalanzaGana DECIMAL(18,4) NOT NULL,
    DatosReferenciaMixtoPeso DECIMAL(18,4) NOT NULL,
    DatosReferenciaMixtoConversion DECIMAL(18,4) NOT NULL,
    DatosReferenciaMixtoGanancia DECIMAL(18,4) NOT NULL,
    DatosReferenciaMachoPeso DECIMAL(18,4) NOT NULL,
    DatosReferenciaMachoConversion DECIMAL(18,4) NOT NULL,
    DatosReferenciaMachoGanancia DECIMAL(18,4) NOT NULL,
    DatosReferenciaHembraPeso DECIMAL(18,4) NOT NULL,
    DatosReferenciaHembraConversion DECIMAL(18,4) NOT NULL,
    DatosReferenciaHembraGanancia DECIMAL(18,4) NOT NULL,
    MixtoPeso DECIMAL(18,4) NOT NULL,
    ConversionRegistro DECIMAL(18,4),
    ConversionTomaFisica DECIMAL(18,4) NOT NULL,
    ConversionTomaFisicaDiv DECIMAL(18,4) NOT NULL,
    GananciaDiaria DECIMAL(18,4) NOT NULL,
    MachosPeso DECIMAL(18,4) NOT NULL,
    HembrasPeso DECIMAL(18,4) NOT NULL,
    Temperatura DECIMAL(18,4) NOT NULL,
    TemperaturaMaxima DECIMAL(18,4) NOT NULL,
    TemperaturaMinima DECIMAL(18,4) NOT NULL,
    TemperaturaCV DECIMAL(18,4),
    TemperaturaHoboTMax DECIMAL(18,4),
    TempraturaHoboTMin DECIMAL(18,4),
    CrianzaM2Piso TEXT,
    CrianzaM2Papel TEXT,
    FugasAberturas INTEGER NOT NULL,
    ConsumoGas DECIMAL(18,4) NOT NULL,
    HumedadRelativa DECIMAL(18,4) NOT NULL,
    CalidadCama INTEGER NOT NULL,
    CalefacionVentilacion INTEGER NOT NULL,
    CriadorasVentiladores INTEGER NOT NULL,
    CieloRasoPorcentajeAbertura DECIMAL(18,4),
    ManejoComederos INTEGER NOT NULL,
    CantidadManejoComederos INTEGER NOT NULL,
    AlturaComederos INTEGER NOT NULL,
    AlturaBebederos INTEGER NOT NULL,
    ProgramaLuzHorarios TEXT,
    LecturasAgua DECIMAL(18,4) NOT NULL,
    ConsumoAguaLitros DECIMAL(18,4) NOT NULL,
    CloroPrimerBebedero DECIMAL(18,4) NOT NULL,
    CloroUltimoBebedero DECIMAL(18,4) NOT NULL,
    MedicacionesVacunaciones INTEGER NOT NULL,
    Fumigaciones INTEGER NOT NULL,
    Observaciones TEXT,
    CostoReferenteDiario DECIMAL(18,4) NOT NULL,
    NumeroDocumentoDordalix TEXT,
    FechaCreacion DATETIME NOT NULL,
    FechaActualizacion DATETIME NOT NULL,
    Habilitado BIT NOT NULL,
    EsBorrado BIT NOT NULL,
    FOREIGN KEY (IdLote) REFERENCES Lote (IdLote)
);
-- First data that the code looks up by name.
-- Roles: the values of the Perfil* settings.
INSERT INTO Rol (Nombre, Descripcion, FechaCreacion, FechaActualizacion, Habilitado, EsBorrado) VALUES
    ('Administrador', 'Administrador del sistema', datetime('now'), datetime('now'), 1, 0),
    ('Supervisor', 'Supervisor de galpones', datetime('now'), datetime('now'), 1, 0),
    ('Galponero', 'Encargado de galpón', datetime('now'), datetime('now'), 1, 0);
-- First sign-in: user admin, password admin123 (hash and salt made with CryptoHelper).
INSERT INTO Usuario (IdRol, Nombre, Identificacion, TipoIdentificacion, Username, Password, PasswordSalt, Email, FechaCreacion, FechaActualizacion, Habilitado, EsBorrado)
    SELECT IdRol, 'Administrador', '0000000000', 0, 'admin', 'wmLt7ASrg3YnaOue3yvxHIDGvgEZFqZCN3z7VSXn7Uc=', 'HJIbM5T+ZZ++dw==', 'admin@localhost', datetime('now'), datetime('now'), 1, 0 FROM Rol WHERE Nombre = 'Administrador';
-- Catalogue types, as the forms ask for them with CatalogoLogic.ObtenerCatalogoDadoTipoCatalogo, and their entries:
-- TipoAlimento, UnidadPeso, TipoCliente, TipoIdentificacion, Raza, TipoPollo, Clima, CatalogoAlimento, FugasAberturas, CalidadCama, CalefacionVentilacion, ManejoComederos, AlturaComederos, AlturaBebederos, MedicacionesVacunaciones.
-- TipoAlimento holds the feed types (Valor: the article code sent to accounting); TipoCliente the customer types
-- (Cliente.TipoIdentificacion); TipoIdentificacion the users' identification types.
-- Entry names are unique across all types (CatalogoLogic finds KG and LB by name alone).
INSERT INTO TipoCatalogo (Nombre, FechaCreacion, FechaActualizacion, Habilitado, EsBorrado) VALUES
    ('TipoAlimento', datetime('now'), datetime('now'), 1, 0),
    ('UnidadPeso', datetime('now'), datetime('now'), 1, 0),
    ('TipoCliente', datetime('now'), datetime('now'), 1, 0),
    ('TipoIdentificacion', datetime('now'), datetime('now'), 1, 0),
    ('Raza', datetime('now'), datetime('now'), 1, 0),
    ('TipoPollo', datetime('now'), datetime('now'), 1, 0),
    ('Clima', datetime('now'), datetime('now'), 1, 0),
    ('CatalogoAlimento', datetime('now'), datetime('now'), 1, 0),
    ('FugasAberturas', datetime('now'), datetime('now'), 1, 0),
    ('CalidadCama', datetime('now'), datetime('now'), 1, 0),
    ('CalefacionVentilacion', datetime('now'), datetime('now'), 1, 0),
    ('ManejoComederos', datetime('now'), datetime('now'), 1, 0),
    ('AlturaComederos', datetime('now'), datetime('now'), 1, 0),
    ('AlturaBebederos', datetime('now'), datetime('now'), 1, 0),
    ('MedicacionesVacunaciones', datetime('now'), datetime('now'), 1, 0);
INSERT INTO Catalogo (IdTipoCatalogo, Nombre, Descripcion, Valor, FechaCreacion, FechaActualizacion, Habilitado, EsBorrado)
    SELECT t.IdTipoCatalogo, v.Nombre, v.Nombre, v.Valor, datetime('now'), datetime('now'), 1, 0 FROM (
        SELECT 'TipoAlimento' AS Tipo, 'Preinicial' AS Nombre, 'ALI-001' AS Valor
        UNION ALL
        SELECT 'TipoAlimento' AS Tipo, 'Inicial' AS Nombre, 'ALI-002' AS Valor
        UNION ALL
        SELECT 'TipoAlimento' AS Tipo, 'Crecimiento' AS Nombre, 'ALI-003' AS Valor
        UNION ALL
        SELECT 'TipoAlimento' AS Tipo, 'Engorde' AS Nombre, 'ALI-004' AS Valor
        UNION ALL
        SELECT 'UnidadPeso' AS Tipo, 'KG' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'UnidadPeso' AS Tipo, 'LB' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'TipoCliente' AS Tipo, 'Procesadora' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'TipoCliente' AS Tipo, 'Distribuidor' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'TipoCliente' AS Tipo, 'Consumidor final' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'TipoIdentificacion' AS Tipo, 'Cédula' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'TipoIdentificacion' AS Tipo, 'RUC' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'TipoIdentificacion' AS Tipo, 'Pasaporte' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'Raza' AS Tipo, 'Cobb 500' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'Raza' AS Tipo, 'Ross 308' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'TipoPollo' AS Tipo, 'Mixto' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'TipoPollo' AS Tipo, 'Machos' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'TipoPollo' AS Tipo, 'Hembras' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'Clima' AS Tipo, 'Cálido' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'Clima' AS Tipo, 'Templado' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'Clima' AS Tipo, 'Frío' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'CatalogoAlimento' AS Tipo, 'Balanceado propio' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'CatalogoAlimento' AS Tipo, 'Balanceado comercial' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'FugasAberturas' AS Tipo, 'Sin fugas' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'FugasAberturas' AS Tipo, 'Fugas leves' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'FugasAberturas' AS Tipo, 'Fugas graves' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'CalidadCama' AS Tipo, 'Cama buena' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'CalidadCama' AS Tipo, 'Cama regular' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'CalidadCama' AS Tipo, 'Cama mala' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'CalefacionVentilacion' AS Tipo, 'Calefacción' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'CalefacionVentilacion' AS Tipo, 'Ventilación' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'CalefacionVentilacion' AS Tipo, 'Calefacción y ventilación' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'ManejoComederos' AS Tipo, 'Comederos bebé' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'ManejoComederos' AS Tipo, 'Comederos tolva' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'ManejoComederos' AS Tipo, 'Comederos automáticos' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'AlturaComederos' AS Tipo, 'Comederos a nivel del piso' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'AlturaComederos' AS Tipo, 'Comederos a la altura del buche' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'AlturaComederos' AS Tipo, 'Comederos a la altura del lomo' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'AlturaBebederos' AS Tipo, 'Bebederos a nivel del piso' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'AlturaBebederos' AS Tipo, 'Bebederos a la altura del ojo' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'AlturaBebederos' AS Tipo, 'Bebederos sobre la cabeza' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'MedicacionesVacunaciones' AS Tipo, 'Ninguna' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'MedicacionesVacunaciones' AS Tipo, 'Vacuna Newcastle' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'MedicacionesVacunaciones' AS Tipo, 'Vacuna Gumboro' AS Nombre, NULL AS Valor
        UNION ALL
        SELECT 'MedicacionesVacunaciones' AS Tipo, 'Vitaminas' AS Nombre, NULL AS Valor
    ) v JOIN TipoCatalogo t ON t.Nombre = v.Tipo;
UPDATE Catalogo SET IdPadre = IdCatalogo;
UPDATE Usuario SET TipoIdentificacion = (SELECT IdCatalogo FROM Catalogo WHERE Nombre = 'Cédula');
-- Reference figures by age (days 0 to 80) for CalcularValoresRegistroDiario, a plausible broiler curve:
-- RefConsMixDia{edad}: Valor1 grams of feed per bird that day, Valor2 grams accumulated.
-- RefPesosMixDia{edad}: Valor1 weight (g), Valor2 feed conversion, Valor3 daily gain (g).
-- RefPesosMacDia{edad} and RefPesosHembDia{edad}: Valor1 weight (g).
WITH RECURSIVE edad(n) AS (SELECT 0 UNION ALL SELECT n + 1 FROM edad WHERE n < 80),
curva AS (
    SELECT n,
        CAST(round(42 + 2.1 * n * n - 0.012 * n * n * n) AS INTEGER) AS peso,
        CAST(round(12 + 5.6 * n - 0.035 * n * n) AS INTEGER) AS consumo
    FROM edad),
tabla AS (
    SELECT c.n, c.peso, c.consumo,
        (SELECT sum(c2.consumo) FROM curva c2 WHERE c2.n <= c.n) AS acumulado,
        c.peso - coalesce((SELECT c3.peso FROM curva c3 WHERE c3.n = c.n - 1), c.peso) AS ganancia
    FROM curva c)
INSERT INTO Parametro (Codigo, Valor1, Valor2, Valor3, FechaCreacion, FechaActualizacion, Habilitado, EsBorrado)
    SELECT 'RefConsMixDia' || n, CAST(consumo AS TEXT), CAST(acumulado AS TEXT), NULL, datetime('now'), datetime('now'), 1, 0 FROM tabla
    UNION ALL
    SELECT 'RefPesosMixDia' || n, CAST(peso AS TEXT), printf('%.3f', CASE WHEN n = 0 THEN 0 ELSE acumulado * 1.0 / peso END), CAST(ganancia AS TEXT), datetime('now'), datetime('now'), 1, 0 FROM tabla
    UNION ALL
    SELECT 'RefPesosMacDia' || n, CAST(CAST(round(peso * 1.06) AS INTEGER) AS TEXT), NULL, NULL, datetime('now'), datetime('now'), 1, 0 FROM tabla
    UNION ALL
    SELECT 'RefPesosHembDia' || n, CAST(CAST(round(peso * 0.94) AS INTEGER) AS TEXT), NULL, NULL, datetime('now'), datetime('now'), 1, 0 FROM tabla;
