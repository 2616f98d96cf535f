-- Sustituto de Microsoft SQL Server: datos de muestra de la base de datos de plantillas.
-- psql lo carga desde la carpeta muestras/ con la variable muestras = su ruta absoluta.
SET search_path = dbo, public;

INSERT INTO idioma VALUES (10, 'es', 'Español'), (45, 'eu', 'Euskera');
INSERT INTO idiomadoc VALUES (1, 'Castellano', true), (2, 'Euskera', true), (3, 'Bilingüe', true);
INSERT INTO idiomadocidioma VALUES (1, 10, 1), (2, 45, 1), (3, 10, 1), (3, 45, 2);
-- Los nombres de los idiomas de documento van por el LCID del idioma del usuario (es-ES, eu-ES).
INSERT INTO idiomadoctexto VALUES (1, 3082, 'Castellano'), (2, 3082, 'Euskera'), (3, 3082, 'Bilingüe'),
  (1, 1069, 'Gaztelania'), (2, 1069, 'Euskara'), (3, 1069, 'Elebiduna');
INSERT INTO entorno VALUES (0, 'Sin restricción'), (1, 'Tramitación'), (2, 'Registro'), (3, 'Solicitud');

INSERT INTO plantilla (codplantilla, identorno) VALUES ('PLANTEJEMPLO', 1);
INSERT INTO docplantilla VALUES
  (1, 1, 'PLANTEJEMPLO_es.docx', :'muestras' || '/PLANTEJEMPLO_es.docx', NULL),
  (1, 2, 'PLANTEJEMPLO_eu.docx', :'muestras' || '/PLANTEJEMPLO_eu.docx', NULL);

INSERT INTO enum (codenum, nombreenum, activo) VALUES ('TIPOSOL', 'Tipo de solicitud', true), ('SINO', 'Sí / No', true),
  ('ANTIGUO', 'Enumerado dado de baja', false);
INSERT INTO enumidioma VALUES (1, 45, 'Eskaera mota'), (2, 45, 'Bai / Ez');
INSERT INTO enumitem VALUES
  (1, 1, 'N', 'Nueva', 'Solicitud nueva', 1, true), (1, 2, 'R', 'Renovación', 'Renovación de una solicitud anterior', 2, true),
  (1, 3, 'B', 'Baja', 'Baja de la solicitud', 3, false),
  (2, 1, 'S', 'Sí', NULL, 1, true), (2, 2, 'N', 'No', NULL, 2, true), (3, 1, 'X', 'Antiguo', NULL, 1, true);
INSERT INTO enumitemidioma VALUES
  (1, 1, 10, 'Nueva', 'Solicitud nueva'), (1, 1, 45, 'Berria', 'Eskaera berria'),
  (1, 2, 10, 'Renovación', 'Renovación de una solicitud anterior'), (1, 2, 45, 'Berritzea', 'Aurreko eskaera baten berritzea'),
  (1, 3, 10, 'Baja', 'Baja de la solicitud'),
  (2, 1, 10, 'Sí', NULL), (2, 1, 45, 'Bai', NULL), (2, 2, 10, 'No', NULL), (2, 2, 45, 'Ez', NULL);

INSERT INTO varcategoria VALUES (1, 'Datos del interesado'), (2, 'Datos del expediente'), (3, 'Fechas y horas');
INSERT INTO variable VALUES
  ('V001', 'NombreInteresado', 0, 1, 'C', 100, 'Nombre y apellidos del interesado', NULL, false, NULL),
  ('V002', 'DNIInteresado', 0, 1, 'C', 9, 'DNI o NIE', NULL, false, NULL),
  ('V003', 'DireccionInteresado', 0, 1, 'C', 200, NULL, NULL, false, NULL),
  ('V004', 'NumeroExpediente', 1, 2, 'C', 20, 'Número del expediente de tramitación', NULL, false, NULL),
  ('V005', 'FechaResolucion', 0, 3, 'F', 10, NULL, NULL, false, NULL),
  ('V006', 'ImporteSubvencion', 1, 2, 'M', 12, NULL, NULL, false, NULL),
  ('V007', 'TipoSolicitud', 0, 2, 'Q', 1, 'Tipo de la solicitud (enumerado TIPOSOL)', NULL, false, 1),
  ('V008', 'EsUrgente', 1, 2, 'L', 1, NULL, NULL, false, NULL),
  ('V009', 'HoraCita', 0, 3, 'H', 5, NULL, NULL, false, NULL),
  ('V010', 'NumeroRegistro', 2, 2, 'N', 10, 'Solo en el entorno de registro', NULL, false, NULL),
  ('V011', 'Municipio', 0, NULL, 'C', 50, NULL, 'Interesado.Direccion.Municipio', false, NULL),
  ('V012', 'Contestacion', 0, 2, 'Q', 1, NULL, NULL, false, 2);
INSERT INTO variabletitulo VALUES
  ('V001', 1, 'Nombre del interesado'), ('V001', 2, 'Interesdunaren izena'), ('V002', 1, 'DNI del interesado'), ('V002', 2, 'Interesdunaren NAN'),
  ('V003', 1, 'Dirección'), ('V003', 2, 'Helbidea'), ('V004', 1, 'Número de expediente'), ('V004', 2, 'Espediente zenbakia'),
  ('V005', 1, 'Fecha de resolución'), ('V005', 2, 'Ebazpen-data'), ('V006', 1, 'Importe de la subvención'), ('V006', 2, 'Dirulaguntzaren zenbatekoa'),
  ('V007', 1, 'Tipo de solicitud'), ('V007', 2, 'Eskaera mota'), ('V008', 1, 'Urgente'), ('V008', 2, 'Presazkoa'),
  ('V009', 1, 'Hora de la cita'), ('V009', 2, 'Hitzorduaren ordua'), ('V010', 1, 'Número de registro'), ('V010', 2, 'Erregistro zenbakia'),
  ('V011', 1, 'Municipio'), ('V011', 2, 'Udalerria'), ('V012', 1, 'Contestación'), ('V012', 2, 'Erantzuna');

INSERT INTO plantillacategoria VALUES (1, 0, 'General', NULL, NULL, NULL), (1, 1, 'Interesado', 'Datos de la persona interesada', 3, NULL),
  (1, 2, 'Expediente', 'Datos del expediente', 4, NULL);
INSERT INTO plantillavariable VALUES
  (1, 'V005', 0, 1, false, false, NULL, NULL), (1, 'V001', 1, 2, true, false, NULL, NULL), (1, 'V002', 1, 3, true, false, NULL, NULL),
  (1, 'V004', 2, 4, true, false, 'Aparece también en el encabezado', NULL), (1, 'V007', 2, 5, false, true, NULL, 'N');

INSERT INTO formulabiblioteca (identorno, nombrepropuesto, titulo, descripcion, tipo, formula) VALUES
  (0, 'FechaHoy', 'Fecha de hoy', 'Fecha actual del sistema', 0, 'Hoy()'),
  (0, 'NombreMayusculas', 'Nombre en mayúsculas', 'Nombre del interesado en mayúsculas', 0, 'Mayusculas(NombreInteresado)'),
  (0, 'TipoSolicitudEnum', 'Tipo de solicitud', 'Texto del tipo de solicitud', 1, 'Entorno.Enums["TIPOSOL"][TipoSolicitud]'),
  (1, 'UrlValidacion', 'URL de validación', 'Dirección de validación del documento', 0, 'DocTramiteDAL(IDTramite, IDNum).UrlValidacion'),
  (1, 'DocumentosExpediente', 'Documentos del expediente', NULL, 0, 'Expediente.Documentos'),
  (2, 'RegistroFormateado', 'Número de registro', NULL, 0, 'Formato(NumeroRegistro, "000000")');

INSERT INTO plantillaformula VALUES
  (1, 1, 'Saludo', NULL, '"Estimado/a " + NombreInteresado', NULL, false, false),
  (1, 2, 'Lineas', NULL, 'Expediente.Documentos', 'Región con los documentos presentados', false, false),
  (1, 3, 'Descripcion', 'Lineas', 'Lineas.Descripcion', NULL, false, false),
  (1, 4, 'Importe', 'Lineas', 'Formato(Lineas.Importe, "0.00")', NULL, false, false),
  (1, 5, 'TipoSolicitudTexto', NULL, 'Entorno.Enums["TIPOSOL"][TipoSolicitud]["es"].Titulo', NULL, false, false),
  (1, 6, 'NombreSinCerrar', NULL, 'Mayusculas(NombreInteresado', 'Fórmula con un paréntesis sin cerrar', false, true);

\set sello1 `base64 -w0 sello_ayuntamiento.png`
\set sello2 `base64 -w0 sello_registro.png`
\set cat1 `base64 -w0 categoria_persona.png`
\set cat2 `base64 -w0 categoria_documento.png`
INSERT INTO logo VALUES
  (1, 'SELLO_UDALA', 1, 'sello_ayuntamiento.png', 'Sello del ayuntamiento', 300, 300, 25, 25, 300, 300, 2498570, '2026-01-15 10:00', decode(:'sello1', 'base64')),
  (2, 'SELLO_REGISTRO', 1, 'sello_registro.png', 'Sello de registro de entrada', 360, 180, 30, 15, 300, 300, 2498570, '2026-02-01 09:30', decode(:'sello2', 'base64')),
  (3, 'CAT_PERSONA', 2, 'categoria_persona.png', 'Icono de categoría: persona', 128, 128, 11, 11, 300, 300, 2498570, '2026-03-10 12:00', decode(:'cat1', 'base64')),
  (4, 'CAT_DOCUMENTO', 2, 'categoria_documento.png', 'Icono de categoría: documento', 128, 128, 11, 11, 300, 300, 2498570, '2026-03-10 12:05', decode(:'cat2', 'base64'));

INSERT INTO doctramite VALUES (501, 1, 'A1B2C3D4E5F6', 'https://sede.ejemplo.eus/validacion?cudo=A1B2C3D4E5F6');
INSERT INTO docgenerado VALUES (1001, 1, 'CAT-2026-0001', 'EXP-2026-042', 'PLANTEJEMPLO', 1, 'Vitoria-Gasteiz', 501, 1);
