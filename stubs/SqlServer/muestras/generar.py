# Sustituto de Microsoft SQL Server: genera los ficheros de muestra de la base de datos (documentos
# Word de la plantilla PLANTEJEMPLO y de un documento generado, logos PNG). Uso: python3 generar.py
import os, subprocess, zipfile
from xml.sax.saxutils import escape

AQUI = os.path.dirname(os.path.abspath(__file__))
W = 'xmlns:w="http://schemas.openxmlformats.org/wordprocessingml/2006/main" xmlns:r="http://schemas.openxmlformats.org/officeDocument/2006/relationships"'

def campo(nombre):
    return ('<w:r><w:fldChar w:fldCharType="begin"/></w:r><w:r><w:instrText xml:space="preserve"> MERGEFIELD %s \\* MERGEFORMAT </w:instrText></w:r>'
            '<w:r><w:fldChar w:fldCharType="separate"/></w:r><w:r><w:t>\u00ab%s\u00bb</w:t></w:r><w:r><w:fldChar w:fldCharType="end"/></w:r>') % (nombre, escape(nombre))

def parrafo(*partes):
    return '<w:p>' + ''.join(p if p.startswith('<') else '<w:r><w:t xml:space="preserve">%s</w:t></w:r>' % escape(p) for p in partes) + '</w:p>'

def docx(fichero, propiedades, cuerpo, cabecera=None, pie=None):
    props = ''.join('<property fmtid="{D5CDD505-2E9C-101B-9397-08002B2CF9AE}" pid="%d" name="%s"><vt:lpwstr>%s</vt:lpwstr></property>'
                    % (i + 2, k, escape(v)) for i, (k, v) in enumerate(propiedades))
    refs, rels, tipos = '', '', ''
    for n, (parte, xml) in enumerate([('header', cabecera), ('footer', pie)]):
        if xml:
            refs += '<w:%sReference w:type="default" r:id="rId%d"/>' % (parte, n + 10)
            rels += ('<Relationship Id="rId%d" Type="http://schemas.openxmlformats.org/officeDocument/2006/relationships/%s" Target="%s1.xml"/>' % (n + 10, parte, parte))
            tipos += '<Override PartName="/word/%s1.xml" ContentType="application/vnd.openxmlformats-officedocument.wordprocessingml.%s+xml"/>' % (parte, parte)
    with zipfile.ZipFile(os.path.join(AQUI, fichero), 'w', zipfile.ZIP_DEFLATED) as z:
        z.writestr('[Content_Types].xml', '<?xml version="1.0" encoding="UTF-8" standalone="yes"?><Types xmlns="http://schemas.openxmlformats.org/package/2006/content-types">'
                   '<Default Extension="rels" ContentType="application/vnd.openxmlformats-package.relationships+xml"/><Default Extension="xml" ContentType="application/xml"/>'
                   '<Override PartName="/word/document.xml" ContentType="application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml"/>'
                   '<Override PartName="/docProps/custom.xml" ContentType="application/vnd.openxmlformats-officedocument.custom-properties+xml"/>' + tipos + '</Types>')
        z.writestr('_rels/.rels', '<?xml version="1.0" encoding="UTF-8" standalone="yes"?><Relationships xmlns="http://schemas.openxmlformats.org/package/2006/relationships">'
                   '<Relationship Id="rId1" Type="http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument" Target="word/document.xml"/>'
                   '<Relationship Id="rId2" Type="http://schemas.openxmlformats.org/officeDocument/2006/relationships/custom-properties" Target="docProps/custom.xml"/></Relationships>')
        z.writestr('docProps/custom.xml', '<?xml version="1.0" encoding="UTF-8" standalone="yes"?><Properties xmlns="http://schemas.openxmlformats.org/officeDocument/2006/custom-properties" '
                   'xmlns:vt="http://schemas.openxmlformats.org/officeDocument/2006/docPropsVTypes">' + props + '</Properties>')
        z.writestr('word/_rels/document.xml.rels', '<?xml version="1.0" encoding="UTF-8" standalone="yes"?><Relationships xmlns="http://schemas.openxmlformats.org/package/2006/relationships">' + rels + '</Relationships>')
        z.writestr('word/document.xml', '<?xml version="1.0" encoding="UTF-8" standalone="yes"?><w:document %s><w:body>%s<w:sectPr>%s<w:pgSz w:w="11906" w:h="16838"/>'
                   '<w:pgMar w:top="1417" w:right="1701" w:bottom="1417" w:left="1701" w:header="708" w:footer="708" w:gutter="0"/></w:sectPr></w:body></w:document>' % (W, cuerpo, refs))
        for parte, xml in [('header', cabecera), ('footer', pie)]:
            if xml:
                z.writestr('word/%s1.xml' % parte, '<?xml version="1.0" encoding="UTF-8" standalone="yes"?><w:%s %s>%s</w:%s>' % (parte[0] + 'dr' if parte == 'header' else 'ftr', W, xml, 'hdr' if parte == 'header' else 'ftr'))

def celda(*partes):
    return '<w:tc><w:tcPr><w:tcW w:w="4250" w:type="dxa"/></w:tcPr>' + parrafo(*partes) + '</w:tc>'

def plantilla(fichero, idioma, t):
    tabla = ('<w:tbl><w:tblPr><w:tblW w:w="8500" w:type="dxa"/><w:tblBorders><w:insideH w:val="single" w:sz="4"/></w:tblBorders></w:tblPr>'
             '<w:tblGrid><w:gridCol w:w="4250"/><w:gridCol w:w="4250"/></w:tblGrid>'
             '<w:tr>' + celda(t[4]) + celda(t[5]) + '</w:tr>'
             '<w:tr>' + celda(campo('TableStart:Lineas'), campo('Descripcion')) + celda(campo('Importe'), campo('TableEnd:Lineas')) + '</w:tr></w:tbl>')
    cuerpo = (parrafo(campo('Saludo')) + parrafo(t[0], campo('NombreInteresado'), ' (', campo('DNIInteresado'), ')')
              + parrafo(t[1], campo('NumeroExpediente'), ', ', campo('TipoSolicitudTexto')) + parrafo(t[2]) + tabla
              + parrafo(t[3], campo('FechaResolucion')))
    docx(fichero, [('talnenixPlantilla', 'PLANTEJEMPLO'), ('talnenixNumeroTramite', '--'), ('talnenixIDIdiomaDoc', idioma)], cuerpo,
         cabecera=parrafo(t[6], campo('NumeroExpediente')), pie=parrafo('PLANTEJEMPLO'))

plantilla('PLANTEJEMPLO_es.docx', '1', ['Interesado: ', 'Expediente: ', 'Documentos presentados:', 'Fecha de resolución: ', 'Documento', 'Importe', 'Expediente '])
plantilla('PLANTEJEMPLO_eu.docx', '2', ['Interesduna: ', 'Espedientea: ', 'Aurkeztutako agiriak:', 'Ebazpen-data: ', 'Agiria', 'Zenbatekoa', 'Espedientea '])
docx('DocumentoGenerado.docx', [('cgsAutor', 'zenravik'), ('cgsCodigoCatalogo', 'CAT-2026-0001'), ('cgsCodigoExpediente', 'EXP-2026-042'),
     ('cgsIDGlobalDoc', '1001'), ('cgsIDIdiomaDoc', '1'), ('cgsIdioma', 'es-ES'), ('cgsIDOrganismo', '1'), ('cgsNumeroTramite', '501'),
     ('cgsPlantilla', 'PLANTEJEMPLO'), ('cgsPoblacion', 'Vitoria-Gasteiz')],
     parrafo('Resolución del expediente EXP-2026-042.') + parrafo('Interesado: Miren Etxeberria Lopez (12345678Z)') + parrafo(''))

def logo(fichero, *args):
    subprocess.run(['convert'] + list(args) + ['-density', '300', '-units', 'PixelsPerInch', 'PNG32:' + os.path.join(AQUI, fichero)], check=True)

logo('sello_ayuntamiento.png', '-size', '300x300', 'xc:none', '-fill', 'none', '-stroke', '#1f4e9a', '-strokewidth', '12', '-draw', 'circle 150,150 150,14',
     '-strokewidth', '4', '-draw', 'circle 150,150 150,44', '-stroke', 'none', '-fill', '#1f4e9a', '-pointsize', '40', '-gravity', 'center', '-annotate', '0', 'SELLO\nUDALA')
logo('sello_registro.png', '-size', '360x180', 'xc:none', '-fill', 'none', '-stroke', '#a01818', '-strokewidth', '10', '-draw', 'roundrectangle 8,8 352,172 24,24',
     '-stroke', 'none', '-fill', '#a01818', '-pointsize', '38', '-gravity', 'center', '-annotate', '0', 'REGISTRO\nENTRADA')
logo('categoria_persona.png', '-size', '128x128', 'xc:none', '-fill', '#2e7d32', '-draw', 'circle 64,40 64,14', '-draw', 'ellipse 64,118 46,44 180,360')
logo('categoria_documento.png', '-size', '128x128', 'xc:none', '-fill', '#f5f5f5', '-stroke', '#555555', '-strokewidth', '6', '-draw', 'polygon 24,8 84,8 108,32 108,120 24,120',
     '-strokewidth', '5', '-draw', 'line 40,52 92,52', '-draw', 'line 40,72 92,72', '-draw', 'line 40,92 80,92')
