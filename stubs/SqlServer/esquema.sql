-- Sustituto de Microsoft SQL Server: la base de datos de plantillas en PostgreSQL. Cada procedimiento
-- almacenado que llama el complemento es aquí una función del mismo esquema y nombre, con los
-- parámetros con el mismo nombre (en minúsculas); el servidor TDS la llama con parámetros por nombre.
CREATE SCHEMA addin;
CREATE SCHEMA dbo;
SET search_path = dbo, public;

-- ===== Idiomas =====
CREATE TABLE idioma (lcid smallint PRIMARY KEY, abreviaturaiso text NOT NULL, nombre text NOT NULL);
CREATE TABLE idiomadoc (ididiomadoc smallint PRIMARY KEY, idiomadoc text NOT NULL, disponible boolean NOT NULL DEFAULT true);
CREATE TABLE idiomadocidioma (ididiomadoc smallint REFERENCES idiomadoc, lcid smallint REFERENCES idioma, orden smallint NOT NULL DEFAULT 1,
  PRIMARY KEY (ididiomadoc, lcid));
CREATE TABLE idiomadoctexto (ididiomadoc smallint REFERENCES idiomadoc, lcid int, idiomadoc text NOT NULL, PRIMARY KEY (ididiomadoc, lcid));
CREATE TABLE entorno (identorno smallint PRIMARY KEY CHECK (identorno BETWEEN 0 AND 3), nombre text NOT NULL);

-- ===== Plantillas y sus documentos por idioma =====
CREATE TABLE plantilla (idplantilla serial PRIMARY KEY, codplantilla varchar(16) NOT NULL UNIQUE,
  identorno smallint NOT NULL REFERENCES entorno, anotaciones text);
CREATE TABLE docplantilla (idplantilla int REFERENCES plantilla, ididiomadoc smallint REFERENCES idiomadoc,
  documento text NOT NULL, ruta text NOT NULL, anotaciones text, PRIMARY KEY (idplantilla, ididiomadoc));

-- ===== Enumerados =====
CREATE TABLE enum (idenum serial PRIMARY KEY, codenum varchar(32) NOT NULL UNIQUE, nombreenum text NOT NULL, activo boolean NOT NULL DEFAULT true);
CREATE TABLE enumidioma (idenum int REFERENCES enum, lcid smallint REFERENCES idioma, nombreenum text NOT NULL, PRIMARY KEY (idenum, lcid));
CREATE TABLE enumitem (idenum int REFERENCES enum, iditem smallint, itemval varchar(32) NOT NULL, titulo text, textolargo text,
  orden smallint NOT NULL DEFAULT 0, activo boolean NOT NULL DEFAULT true, PRIMARY KEY (idenum, iditem), UNIQUE (idenum, itemval));
CREATE TABLE enumitemidioma (idenum int, iditem smallint, lcid smallint REFERENCES idioma, titulo text, textolargo text,
  PRIMARY KEY (idenum, iditem, lcid), FOREIGN KEY (idenum, iditem) REFERENCES enumitem);

-- ===== Biblioteca de variables =====
CREATE TABLE varcategoria (idvarcategoria smallint PRIMARY KEY, nombre text NOT NULL);
CREATE TABLE variable (idvar text PRIMARY KEY CHECK (length(idvar) = 4), varnombre text NOT NULL UNIQUE,
  identorno smallint NOT NULL REFERENCES entorno, idvarcategoria smallint REFERENCES varcategoria,
  formato text NOT NULL CHECK (formato IN ('C','F','N','L','M','H','Q')), tamano smallint NOT NULL, observaciones text,
  formula text, tieneerror boolean NOT NULL DEFAULT false, idenum int REFERENCES enum);
CREATE TABLE variabletitulo (idvar text REFERENCES variable, ididiomadoc smallint REFERENCES idiomadoc, titulo text NOT NULL,
  PRIMARY KEY (idvar, ididiomadoc));

-- ===== Categorías y variables de cada plantilla (IDCategoria es también su orden) =====
CREATE TABLE plantillacategoria (idplantilla int REFERENCES plantilla, idcategoria smallint, nombre text NOT NULL, descripcion text,
  idicono smallint, idtema smallint, CONSTRAINT pk_plantillacategoria PRIMARY KEY (idplantilla, idcategoria) DEFERRABLE);
CREATE TABLE plantillavariable (idplantilla int REFERENCES plantilla, idvar text REFERENCES variable, idcatvar smallint NOT NULL DEFAULT 0,
  orden smallint NOT NULL, esobligatorio boolean NOT NULL DEFAULT false, nousada boolean NOT NULL DEFAULT true,
  observaciones text, valordefecto text, PRIMARY KEY (idplantilla, idvar));

-- ===== Biblioteca de fórmulas y fórmulas de plantilla (IDFormula es también su orden) =====
CREATE TABLE formulabiblioteca (idformula serial PRIMARY KEY, identorno smallint NOT NULL REFERENCES entorno, nombrepropuesto text NOT NULL,
  titulo text, descripcion text, tipo smallint NOT NULL CHECK (tipo IN (0, 1)), formula text NOT NULL);
CREATE TABLE plantillaformula (idplantilla int REFERENCES plantilla, idformula smallint CHECK (idformula >= 1), nombreformula varchar(50) NOT NULL,
  region varchar(50), formula text NOT NULL DEFAULT '', observaciones text, tieneerror boolean NOT NULL DEFAULT false,
  nousada boolean NOT NULL DEFAULT false, CONSTRAINT pk_plantillaformula PRIMARY KEY (idplantilla, idformula) DEFERRABLE);

-- ===== Imágenes =====
CREATE TABLE logo (idlogo smallint PRIMARY KEY, codlogo varchar(32), tipo smallint NOT NULL CHECK (tipo IN (1, 2)), ruta text, descripcion text,
  pixelsx int NOT NULL, pixelsy int NOT NULL, mmx int NOT NULL CHECK (mmx BETWEEN 1 AND 500), mmy int NOT NULL CHECK (mmy BETWEEN 1 AND 700),
  dpix int NOT NULL, dpiy int NOT NULL, pixelformat int NOT NULL, fecha timestamp NOT NULL, imagen bytea NOT NULL);

-- ===== Documentos generados y trámites =====
CREATE TABLE doctramite (idtramite int, idnum smallint, cudo text, urlvalidacion text, PRIMARY KEY (idtramite, idnum));
CREATE TABLE docgenerado (idglobaldoc int PRIMARY KEY, ididiomadoc smallint REFERENCES idiomadoc, codigocat text, codigoexpediente text,
  codplantilla varchar(16), idorganismo smallint, poblacion text, idtramite int, idnum smallint,
  FOREIGN KEY (idtramite, idnum) REFERENCES doctramite);

-- ======================= A. Plantillas, documentos, idiomas, anotaciones =======================
CREATE FUNCTION addin.obtenerplantilla2(codplantilla text, ididiomadoc smallint)
RETURNS TABLE ("IDPlantilla" int, "IDIdiomaDoc" smallint, "IDEntorno" smallint, "IdiomaDoc" text, "Anotaciones" text) LANGUAGE sql AS $$
  SELECT p.idplantilla, d.ididiomadoc, p.identorno, i.idiomadoc, p.anotaciones
  FROM dbo.plantilla p JOIN dbo.docplantilla d ON d.idplantilla = p.idplantilla JOIN dbo.idiomadoc i ON i.ididiomadoc = d.ididiomadoc
  WHERE lower(p.codplantilla) = lower($1) AND d.ididiomadoc = $2 $$;

CREATE FUNCTION addin.listardocsplantilla(idplantilla int)
RETURNS TABLE ("IDIdiomaDoc" smallint, "IdiomaDoc" text, "Documento" text, "Ruta" text, "EstaBloqueado" int) LANGUAGE sql AS $$
  SELECT d.ididiomadoc, i.idiomadoc, d.documento, d.ruta, 0 FROM dbo.docplantilla d JOIN dbo.idiomadoc i ON i.ididiomadoc = d.ididiomadoc
  WHERE d.idplantilla = $1 ORDER BY d.ididiomadoc $$;

-- Ruta del documento; los campos los lee del .docx el servidor TDS.
CREATE FUNCTION addin.listadovariablesusadas(idplantilla int, ididiomadoc smallint, enuso boolean DEFAULT NULL)
RETURNS TABLE ("Ruta" text) LANGUAGE sql AS $$
  SELECT ruta FROM dbo.docplantilla WHERE idplantilla = $1 AND ididiomadoc = $2 $$;

-- Fichero a comprobar; si está en uso lo mira el servidor TDS.
CREATE FUNCTION dbo.fichbloqueado(rutafichero text, enuso boolean DEFAULT NULL) RETURNS TABLE ("Ruta" text) LANGUAGE sql AS $$ SELECT $1 $$;

CREATE FUNCTION dbo.actualizaranotacionesdocplantilla(idplantilla int, ididiomadoc smallint, anotaciones text DEFAULT NULL) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
  UPDATE dbo.docplantilla SET anotaciones = $3 WHERE docplantilla.idplantilla = $1 AND docplantilla.ididiomadoc = $2;
  IF NOT FOUND THEN RAISE EXCEPTION 'La plantilla % no tiene documento en el idioma %.', $1, $2; END IF;
END $$;

CREATE FUNCTION dbo.actualizaranotacionesplantilla(idplantilla int, anotaciones text DEFAULT NULL) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
  UPDATE dbo.plantilla SET anotaciones = $2 WHERE plantilla.idplantilla = $1;
  IF NOT FOUND THEN RAISE EXCEPTION 'La plantilla % no existe.', $1; END IF;
END $$;

CREATE FUNCTION addin.listaridiomasdoc(ididiomadoc smallint) RETURNS TABLE ("LCID" smallint, "AbreviaturaISO" text) LANGUAGE sql AS $$
  SELECT i.lcid, i.abreviaturaiso FROM dbo.idiomadocidioma x JOIN dbo.idioma i ON i.lcid = x.lcid WHERE x.ididiomadoc = $1 ORDER BY x.orden $$;

CREATE FUNCTION addin.listaridiomasdocdisponibles(lcid int) RETURNS TABLE ("IDIdiomaDoc" smallint, "IdiomaDoc" text) LANGUAGE sql AS $$
  SELECT d.ididiomadoc, coalesce(t.idiomadoc, d.idiomadoc) FROM dbo.idiomadoc d
  LEFT JOIN dbo.idiomadoctexto t ON t.ididiomadoc = d.ididiomadoc AND t.lcid = $1 WHERE d.disponible ORDER BY d.ididiomadoc $$;

CREATE FUNCTION dbo.cgsidiomas(id int DEFAULT NULL) RETURNS TABLE ("ID" smallint, "AbreviaturaISO" text, "Nombre" text) LANGUAGE sql AS $$
  SELECT lcid, abreviaturaiso, nombre FROM dbo.idioma WHERE $1 IS NULL OR lcid = $1 ORDER BY lcid $$;

-- ======================= B. Variables y categorías =======================
CREATE FUNCTION addin.listadovariables(idplantilla int, idioma smallint)
RETURNS TABLE ("IDVar" text, "IDEntorno" smallint, "IDVarCategoria" smallint, "Categoria" text, "VarNombre" text, "Formato" text,
  "Observaciones" text, "Tamano" smallint, "Formula" text, "Titulo" text, "TieneError" boolean, "IDEnum" int) LANGUAGE sql AS $$
  SELECT v.idvar, v.identorno, v.idvarcategoria, c.nombre, v.varnombre, v.formato, v.observaciones, v.tamano, v.formula,
    coalesce(t.titulo, t1.titulo), v.tieneerror, v.idenum
  FROM dbo.variable v LEFT JOIN dbo.varcategoria c ON c.idvarcategoria = v.idvarcategoria
  LEFT JOIN dbo.variabletitulo t ON t.idvar = v.idvar AND t.ididiomadoc = $2
  LEFT JOIN dbo.variabletitulo t1 ON t1.idvar = v.idvar AND t1.ididiomadoc = 1
  WHERE v.identorno IN (0, (SELECT identorno FROM dbo.plantilla WHERE plantilla.idplantilla = $1))
     OR EXISTS (SELECT 1 FROM dbo.plantillavariable pv WHERE pv.idplantilla = $1 AND pv.idvar = v.idvar)
  ORDER BY c.nombre NULLS LAST, v.varnombre $$;

CREATE FUNCTION addin.listadocatsplantilla(idplantilla int)
RETURNS TABLE ("IDCategoria" smallint, "Nombre" text, "Descripcion" text, "IDIcono" smallint, "IDTema" smallint) LANGUAGE sql AS $$
  SELECT idcategoria, nombre, descripcion, idicono, idtema FROM dbo.plantillacategoria WHERE plantillacategoria.idplantilla = $1
  UNION ALL SELECT 0::smallint, 'General', NULL, NULL, NULL
  WHERE NOT EXISTS (SELECT 1 FROM dbo.plantillacategoria c WHERE c.idplantilla = $1 AND c.idcategoria = 0)
  ORDER BY 1 $$;

CREATE FUNCTION addin.listadovariableplantilla(idplantilla int)
RETURNS TABLE ("IDVar" text, "IDCatVar" smallint, "EsObligatorio" boolean, "NoUsada" boolean, "Observaciones" text, "ValorDefecto" text, "Orden" smallint)
LANGUAGE sql AS $$
  SELECT idvar, idcatvar, esobligatorio, nousada, observaciones, valordefecto, orden FROM dbo.plantillavariable
  WHERE plantillavariable.idplantilla = $1 ORDER BY orden, idvar $$;

CREATE FUNCTION addin.asegurarcategoriageneral(idplantilla int) RETURNS void LANGUAGE sql AS $$
  INSERT INTO dbo.plantillacategoria (idplantilla, idcategoria, nombre) SELECT $1, 0, 'General'
  WHERE NOT EXISTS (SELECT 1 FROM dbo.plantillacategoria c WHERE c.idplantilla = $1 AND c.idcategoria = 0) $$;

CREATE FUNCTION addin.enlazarvariablesplantilla(idvar text, idplantilla int) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM dbo.plantilla p WHERE p.idplantilla = $2) THEN RAISE EXCEPTION 'La plantilla % no existe.', $2; END IF;
  IF NOT EXISTS (SELECT 1 FROM dbo.variable v WHERE v.idvar = $1) THEN RAISE EXCEPTION 'La variable % no existe en la biblioteca.', $1; END IF;
  PERFORM addin.asegurarcategoriageneral($2);
  INSERT INTO dbo.plantillavariable (idplantilla, idvar, idcatvar, orden, esobligatorio, nousada)
  SELECT $2, $1, 0, coalesce(max(pv.orden), 0) + 1, false, true FROM dbo.plantillavariable pv WHERE pv.idplantilla = $2
  ON CONFLICT DO NOTHING;
END $$;

CREATE FUNCTION addin.quitarvariablesplantilla(idvar text, idplantilla int) RETURNS void LANGUAGE sql AS $$
  DELETE FROM dbo.plantillavariable WHERE plantillavariable.idplantilla = $2 AND plantillavariable.idvar = $1 $$;

CREATE FUNCTION addin.setnousadavariableplantilla(idplantilla int, idvar text, nousada boolean) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
  UPDATE dbo.plantillavariable SET nousada = $3 WHERE plantillavariable.idplantilla = $1 AND plantillavariable.idvar = $2;
  IF NOT FOUND THEN RAISE EXCEPTION 'La variable % no está en la plantilla %.', $2, $1; END IF;
END $$;

CREATE FUNCTION dbo.crearcatvarplantilla(idplantilla int, categoria text, INOUT idcatvar smallint DEFAULT NULL) LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM dbo.plantilla p WHERE p.idplantilla = $1) THEN RAISE EXCEPTION 'La plantilla % no existe.', $1; END IF;
  idcatvar := NULL;
  IF trim(coalesce($2, '')) = '' OR EXISTS (SELECT 1 FROM dbo.plantillacategoria c WHERE c.idplantilla = $1 AND lower(c.nombre) = lower(trim($2))) THEN
    RETURN;
  END IF;
  PERFORM addin.asegurarcategoriageneral($1);
  SELECT max(c.idcategoria) + 1 INTO idcatvar FROM dbo.plantillacategoria c WHERE c.idplantilla = $1;
  INSERT INTO dbo.plantillacategoria (idplantilla, idcategoria, nombre) VALUES ($1, idcatvar, trim($2));
END $$;

CREATE FUNCTION addin.eliminarcatplantilla(idplantilla int, idcatvar smallint) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
  IF $2 = 0 THEN RAISE EXCEPTION 'La categoría por defecto no se puede eliminar.'; END IF;
  IF NOT EXISTS (SELECT 1 FROM dbo.plantillacategoria c WHERE c.idplantilla = $1 AND c.idcategoria = $2) THEN
    RAISE EXCEPTION 'La categoría % no existe en la plantilla %.', $2, $1;
  END IF;
  PERFORM addin.asegurarcategoriageneral($1);
  UPDATE dbo.plantillavariable v SET idcatvar = 0 WHERE v.idplantilla = $1 AND v.idcatvar = $2;
  DELETE FROM dbo.plantillacategoria c WHERE c.idplantilla = $1 AND c.idcategoria = $2;
  -- Los ID siguen siendo el orden, sin huecos.
  UPDATE dbo.plantillacategoria c SET idcategoria = c.idcategoria - 1 WHERE c.idplantilla = $1 AND c.idcategoria > $2;
  UPDATE dbo.plantillavariable v SET idcatvar = v.idcatvar - 1 WHERE v.idplantilla = $1 AND v.idcatvar > $2;
END $$;

-- Coloca la variable justo antes de la que tiene el orden @OrdenDst, o la última de su categoría.
CREATE FUNCTION addin.movervarplantilla(idplantilla int, idvar text, ordendst smallint DEFAULT NULL, idcatdst smallint DEFAULT NULL)
RETURNS void LANGUAGE plpgsql AS $$
DECLARE cat smallint;
BEGIN
  SELECT v.idcatvar INTO cat FROM dbo.plantillavariable v WHERE v.idplantilla = $1 AND v.idvar = $2;
  IF NOT FOUND THEN RAISE EXCEPTION 'La variable % no está en la plantilla %.', $2, $1; END IF;
  IF $4 IS NOT NULL THEN
    IF $4 <> 0 AND NOT EXISTS (SELECT 1 FROM dbo.plantillacategoria c WHERE c.idplantilla = $1 AND c.idcategoria = $4) THEN
      RAISE EXCEPTION 'La categoría % no existe en la plantilla %.', $4, $1;
    END IF;
    cat := $4;
  END IF;
  IF $3 IS NULL THEN
    UPDATE dbo.plantillavariable v SET idcatvar = cat,
      orden = (SELECT coalesce(max(o.orden), 0) + 1 FROM dbo.plantillavariable o WHERE o.idplantilla = $1)
    WHERE v.idplantilla = $1 AND v.idvar = $2;
  ELSE
    UPDATE dbo.plantillavariable v SET orden = v.orden + 1 WHERE v.idplantilla = $1 AND v.orden >= $3 AND v.idvar <> $2;
    UPDATE dbo.plantillavariable v SET idcatvar = cat, orden = $3 WHERE v.idplantilla = $1 AND v.idvar = $2;
  END IF;
END $$;

-- Las categorías se ordenan por su ID: @IDCatOri pasa a quedar justo antes de @IDCatDst.
CREATE FUNCTION addin.movercatplantilla(idplantilla int, idcatori smallint, idcatdst smallint) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
  IF $2 = 0 OR $3 = 0 THEN RAISE EXCEPTION 'La categoría por defecto no se puede mover.'; END IF;
  IF NOT EXISTS (SELECT 1 FROM dbo.plantillacategoria c WHERE c.idplantilla = $1 AND c.idcategoria = $2) THEN
    RAISE EXCEPTION 'La categoría % no existe en la plantilla %.', $2, $1;
  END IF;
  SET CONSTRAINTS dbo.pk_plantillacategoria DEFERRED;
  UPDATE dbo.plantillacategoria c SET idcategoria = addin.nuevoidcat(c.idcategoria, $2, $3) WHERE c.idplantilla = $1;
  UPDATE dbo.plantillavariable v SET idcatvar = addin.nuevoidcat(v.idcatvar, $2, $3) WHERE v.idplantilla = $1;
END $$;

CREATE FUNCTION addin.nuevoidcat(c smallint, ori smallint, dst smallint) RETURNS smallint LANGUAGE sql IMMUTABLE AS $$
  SELECT (CASE WHEN c = ori THEN CASE WHEN ori > dst THEN dst ELSE dst - 1 END
    WHEN ori > dst AND c >= dst AND c < ori THEN c + 1
    WHEN ori < dst AND c > ori AND c < dst THEN c - 1 ELSE c END)::smallint $$;

CREATE FUNCTION addin.regenerarorderfromvarsplantilla(idplantilla int) RETURNS void LANGUAGE sql AS $$
  UPDATE dbo.plantillavariable v SET orden = n.nuevo FROM
    (SELECT idvar, row_number() OVER (ORDER BY idcatvar, orden, idvar) AS nuevo FROM dbo.plantillavariable WHERE plantillavariable.idplantilla = $1) n
  WHERE v.idplantilla = $1 AND v.idvar = n.idvar $$;

-- ======================= C. Fórmulas =======================
CREATE FUNCTION addin.listadobibliotecaformulas()
RETURNS TABLE ("IDFormula" int, "IDEntorno" smallint, "NombrePropuesto" text, "Titulo" text, "Descripcion" text, "Tipo" smallint, "Formula" text)
LANGUAGE sql AS $$
  SELECT idformula, identorno, nombrepropuesto, titulo, descripcion, tipo, formula FROM dbo.formulabiblioteca ORDER BY identorno, nombrepropuesto $$;

CREATE FUNCTION addin.listadoformulasplantilla(idplantilla int)
RETURNS TABLE ("IDPlantilla" int, "IDEntorno" smallint, "IDFormula" smallint, "NombreFormula" text, "Region" text, "Formula" text,
  "Observaciones" text, "TieneError" boolean, "NoUsada" boolean) LANGUAGE sql AS $$
  SELECT f.idplantilla, p.identorno, f.idformula, f.nombreformula::text, f.region::text, f.formula, f.observaciones, f.tieneerror, f.nousada
  FROM dbo.plantillaformula f JOIN dbo.plantilla p ON p.idplantilla = f.idplantilla WHERE f.idplantilla = $1 ORDER BY f.idformula $$;

-- Alta (IDFormula < 1 o inexistente: la siguiente) o modificación; devuelve el ID en @IDFormula.
CREATE FUNCTION addin.agregarformulaplantilla(idplantilla int, INOUT idformula smallint, nombreformula text DEFAULT NULL,
  formula text DEFAULT NULL, region text DEFAULT NULL, observaciones text DEFAULT NULL) LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM dbo.plantilla p WHERE p.idplantilla = $1) THEN RAISE EXCEPTION 'La plantilla % no existe.', $1; END IF;
  IF trim(coalesce($3, '')) = '' THEN RAISE EXCEPTION 'La fórmula debe tener nombre.'; END IF;
  UPDATE dbo.plantillaformula f SET nombreformula = $3, formula = coalesce($4, ''), region = nullif($5, ''), observaciones = $6
  WHERE f.idplantilla = $1 AND f.idformula = $2 AND $2 >= 1;
  IF NOT FOUND THEN
    SELECT coalesce(max(f.idformula), 0) + 1 INTO idformula FROM dbo.plantillaformula f WHERE f.idplantilla = $1;
    INSERT INTO dbo.plantillaformula (idplantilla, idformula, nombreformula, region, formula, observaciones, tieneerror, nousada)
    VALUES ($1, idformula, $3, nullif($5, ''), coalesce($4, ''), $6, false, false);
  END IF;
END $$;

CREATE FUNCTION addin.eliminarformulaplantilla(idplantilla int, idformula smallint) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
  DELETE FROM dbo.plantillaformula f WHERE f.idplantilla = $1 AND f.idformula = $2;
  IF NOT FOUND THEN RAISE EXCEPTION 'La fórmula % no existe en la plantilla %.', $2, $1; END IF;
END $$;

CREATE FUNCTION addin.setnousadaformulaplantilla(idplantilla int, idformula smallint, nousada boolean) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
  UPDATE dbo.plantillaformula f SET nousada = $3 WHERE f.idplantilla = $1 AND f.idformula = $2;
  IF NOT FOUND THEN RAISE EXCEPTION 'La fórmula % no existe en la plantilla %.', $2, $1; END IF;
END $$;

-- Abre un hueco: las fórmulas con ID >= @IDFormulaIni suben (@IDFormulaFin - @IDFormulaIni + 1).
CREATE FUNCTION addin.reservaridformula(idplantilla int, idformulaini smallint, idformulafin smallint) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
  IF $3 < $2 OR $2 < 1 THEN RAISE EXCEPTION 'Rango de fórmulas no válido: % - %.', $2, $3; END IF;
  IF (SELECT coalesce(max(f.idformula), 0) FROM dbo.plantillaformula f WHERE f.idplantilla = $1) + ($3 - $2 + 1) > 32767 THEN
    RAISE EXCEPTION 'No quedan identificadores de fórmula libres.';
  END IF;
  SET CONSTRAINTS dbo.pk_plantillaformula DEFERRED;
  UPDATE dbo.plantillaformula f SET idformula = f.idformula + ($3 - $2 + 1) WHERE f.idplantilla = $1 AND f.idformula >= $2;
END $$;

CREATE FUNCTION addin.moverformula(idplantilla int, idformulaorig smallint, idformuladest smallint) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
  IF $3 < 1 THEN RAISE EXCEPTION 'Identificador de fórmula no válido: %.', $3; END IF;
  IF EXISTS (SELECT 1 FROM dbo.plantillaformula f WHERE f.idplantilla = $1 AND f.idformula = $3) AND $2 <> $3 THEN
    RAISE EXCEPTION 'El identificador de fórmula % ya está ocupado.', $3;
  END IF;
  UPDATE dbo.plantillaformula f SET idformula = $3 WHERE f.idplantilla = $1 AND f.idformula = $2;
  IF NOT FOUND THEN RAISE EXCEPTION 'La fórmula % no existe en la plantilla %.', $2, $1; END IF;
END $$;

CREATE FUNCTION addin.regeneraridformulafromformula(idplantilla int) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
  SET CONSTRAINTS dbo.pk_plantillaformula DEFERRED;
  UPDATE dbo.plantillaformula f SET idformula = n.nuevo FROM
    (SELECT x.idformula, row_number() OVER (ORDER BY x.idformula) AS nuevo FROM dbo.plantillaformula x WHERE x.idplantilla = $1) n
  WHERE f.idplantilla = $1 AND f.idformula = n.idformula;
END $$;

-- Marca las fórmulas con error; cuáles lo tienen lo calcula el servidor TDS.
CREATE FUNCTION dbo.validarformulasplantilla(idplantilla int, conerror smallint[] DEFAULT '{}') RETURNS void LANGUAGE sql AS $$
  UPDATE dbo.plantillaformula f SET tieneerror = f.idformula = ANY($2) WHERE f.idplantilla = $1 $$;

-- Datos que usan las fórmulas de dbo.DocTablaListado (las evalúa el servidor TDS).
CREATE FUNCTION dbo.logodal(idlogo smallint) RETURNS bytea LANGUAGE sql AS $$ SELECT imagen FROM dbo.logo WHERE logo.idlogo = $1 $$;
CREATE FUNCTION dbo.doctramitedal(idtramite int, idnum smallint) RETURNS text LANGUAGE plpgsql AS $$
DECLARE url text;
BEGIN
  SELECT t.urlvalidacion INTO url FROM dbo.doctramite t WHERE t.idtramite = $1 AND t.idnum = $2;
  IF NOT FOUND THEN RAISE EXCEPTION 'No existe el documento % del trámite %.', $2, $1; END IF;
  RETURN url;
END $$;

-- ======================= D. Enumerados =======================
CREATE FUNCTION dbo.cgsenums(codenum text DEFAULT NULL, idioma smallint DEFAULT 0)
RETURNS TABLE ("IDEnum" int, "CodEnum" text, "NombreEnum" text) LANGUAGE sql AS $$
  SELECT e.idenum, e.codenum::text, coalesce(i.nombreenum, e.nombreenum) FROM dbo.enum e
  LEFT JOIN dbo.enumidioma i ON i.idenum = e.idenum AND i.lcid = $2
  WHERE e.activo AND ($1 IS NULL OR lower(e.codenum) = lower($1)) ORDER BY e.codenum $$;

CREATE FUNCTION dbo.cgsenumitemstodos(idenum int, idioma smallint DEFAULT NULL)
RETURNS TABLE ("IDEnum" int, "IDItem" smallint, "ItemVal" text, "Titulo" text, "TextoLargo" text, "Activo" boolean, "Orden" smallint) LANGUAGE sql AS $$
  SELECT e.idenum, e.iditem, e.itemval::text, coalesce(t.titulo, e.titulo), coalesce(t.textolargo, e.textolargo), e.activo, e.orden
  FROM dbo.enumitem e LEFT JOIN dbo.enumitemidioma t ON t.idenum = e.idenum AND t.iditem = e.iditem AND t.lcid = $2
  WHERE e.idenum = $1 ORDER BY e.orden, e.iditem $$;

CREATE FUNCTION dbo.cgsenumitem(idenum int, iditem smallint, idioma smallint DEFAULT NULL)
RETURNS TABLE ("IDEnum" int, "IDItem" smallint, "ItemVal" text, "Titulo" text, "TextoLargo" text) LANGUAGE sql AS $$
  SELECT e.idenum, e.iditem, e.itemval::text, coalesce(t.titulo, e.titulo), coalesce(t.textolargo, e.textolargo)
  FROM dbo.enumitem e LEFT JOIN dbo.enumitemidioma t ON t.idenum = e.idenum AND t.iditem = e.iditem AND t.lcid = $3
  WHERE e.idenum = $1 AND e.iditem = $2 $$;

CREATE FUNCTION dbo.cgsenumitemidiomas(idenum int, iditem smallint) RETURNS TABLE ("ID" smallint, "Nombre" text) LANGUAGE sql AS $$
  SELECT i.lcid, i.nombre FROM dbo.enumitemidioma t JOIN dbo.idioma i ON i.lcid = t.lcid
  WHERE t.idenum = $1 AND t.iditem = $2 ORDER BY i.lcid $$;

-- ======================= E. Imágenes (la miniatura la escala el servidor TDS) =======================
CREATE FUNCTION addin.listarimagenes(thumbx int, thumby int, tipo smallint)
RETURNS TABLE ("IDLogo" smallint, "CodLogo" text, "Ruta" text, "Descripcion" text, "pixelsX" int, "pixelsY" int, "mmX" int, "mmY" int,
  "dpiX" int, "dpiY" int, "pixelFormat" int, "Fecha" timestamp, "miniatura" bytea) LANGUAGE sql AS $$
  SELECT idlogo, codlogo::text, ruta, descripcion, pixelsx, pixelsy, mmx, mmy, dpix, dpiy, pixelformat, fecha, imagen
  FROM dbo.logo WHERE $3 = 0 OR logo.tipo = $3 ORDER BY idlogo $$;

-- ======================= F. Documentos generados =======================
CREATE FUNCTION addin.datosdocumento(propautor text DEFAULT NULL, propcodigocatalogo text DEFAULT NULL, propcodigoexpediente text DEFAULT NULL,
  propidglobaldoc int DEFAULT NULL, propididiomadoc smallint DEFAULT NULL, propidioma text DEFAULT NULL, propidorganismo smallint DEFAULT NULL,
  propnumerotramite int DEFAULT NULL, propplantilla text DEFAULT NULL, proppoblacion text DEFAULT NULL)
RETURNS TABLE ("IDGlobalDoc" int, "IDIdiomaDoc" smallint, "CodigoCat" text, "Poblacion" text, "Cudo" text, "IDTramite" int, "IDNum" smallint)
LANGUAGE sql AS $$
  SELECT g.idglobaldoc, coalesce(g.ididiomadoc, $5), g.codigocat, g.poblacion, t.cudo, g.idtramite, g.idnum
  FROM dbo.docgenerado g LEFT JOIN dbo.doctramite t ON t.idtramite = g.idtramite AND t.idnum = g.idnum
  WHERE g.idglobaldoc = $4 OR ($4 IS NULL AND g.codigocat = $2) ORDER BY g.idglobaldoc LIMIT 1 $$;
