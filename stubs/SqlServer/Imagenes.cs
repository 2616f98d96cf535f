// Sustituto de Microsoft SQL Server: lo que el servidor hacía con CLR sobre imágenes, códigos de
// barras y ficheros Word (miniaturas PNG, QR, EAN-128, campos MERGEFIELD, ficheros en uso).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using BigGustave;

namespace SqlServerSustituto;

static class Imagenes
{
    /// <summary>Escala la imagen para que quepa en ancho x alto (sin deformarla), centrada sobre
    /// un lienzo transparente de ese tamaño.</summary>
    public static byte[] Miniatura(byte[] png, int ancho, int alto, bool lienzo = true, int dpi = 96)
    {
        var origen = Png.Open(png);
        double escala = Math.Min((double)ancho / origen.Width, (double)alto / origen.Height);
        int w = Math.Max(1, (int)Math.Round(origen.Width * escala)), h = Math.Max(1, (int)Math.Round(origen.Height * escala));
        int lw = lienzo ? ancho : w, lh = lienzo ? alto : h, dx = (lw - w) / 2, dy = (lh - h) / 2;
        var rgba = new byte[lw * lh * 4];
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
            {
                // Media de los píxeles de origen que caen en este píxel de destino.
                int x0 = (int)(x / escala), x1 = Math.Max(x0 + 1, Math.Min(origen.Width, (int)((x + 1) / escala)));
                int y0 = (int)(y / escala), y1 = Math.Max(y0 + 1, Math.Min(origen.Height, (int)((y + 1) / escala)));
                long r = 0, g = 0, b = 0, a = 0, n = 0;
                for (int sy = y0; sy < y1 && sy < origen.Height; sy++)
                    for (int sx = x0; sx < x1 && sx < origen.Width; sx++)
                    {
                        var p = origen.GetPixel(sx, sy);
                        r += p.R * p.A; g += p.G * p.A; b += p.B * p.A; a += p.A; n++;
                    }
                if (a == 0) continue;
                int i = ((y + dy) * lw + x + dx) * 4;
                rgba[i] = (byte)(r / a); rgba[i + 1] = (byte)(g / a); rgba[i + 2] = (byte)(b / a); rgba[i + 3] = (byte)(a / n);
            }
        return Codificar(rgba, lw, lh, dpi);
    }

    const string Letras = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-./:()";
    const string Glifos = "7b6f2c9773e773cf5bc979cf79ef72497bef7bcf2bed6bae39236b6e79a779a4396b5bed7497126a5bad49275fed6b6d2b6a6ba42b736bad388e74925b6f5b6a5bfd5aad5a9272a701c0000212a404102922224a";

    /// <summary>Dibuja una matriz de módulos (true = negro) en PNG, con margen y tamaño de módulo en
    /// píxeles y, si se pide, el texto codificado debajo (letra de 3x5 puntos).</summary>
    public static byte[] Dibujar(bool[,] m, int modAncho, int modAlto, int margen, int dpi, string texto = null)
    {
        int cols = m.GetLength(0), filas = m.GetLength(1);
        int mv = filas > 1 ? margen : 0, w = (cols + 2 * margen) * modAncho, hc = (filas + 2 * mv) * modAlto;
        texto = texto?.ToUpperInvariant();
        int punto = texto == null ? 0 : Math.Max(1, Math.Min(dpi * 35 / 2540, w / Math.Max(1, texto.Length * 4)));
        int h = hc + (texto == null ? 0 : punto * 7);
        var rgba = new byte[w * h * 4];
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
            {
                int c = x / modAncho - margen, f = y / modAlto - mv, i = (y * w + x) * 4;
                bool negro = y < hc ? c >= 0 && c < cols && f >= 0 && f < filas && m[c, f] : Letra(texto, punto, x - (w - texto.Length * 4 * punto) / 2, y - hc - punto);
                rgba[i] = rgba[i + 1] = rgba[i + 2] = negro ? (byte)0 : (byte)255; rgba[i + 3] = 255;
            }
        return Codificar(rgba, w, h, dpi);
    }

    static bool Letra(string texto, int punto, int x, int y)
    {
        if (x < 0 || y < 0 || y >= 5 * punto) return false;
        int n = x / (4 * punto), col = x / punto % 4, fila = y / punto;
        int k = n < texto.Length ? Letras.IndexOf(texto[n]) : -1;
        return k >= 0 && col < 3 && (Convert.ToInt32(Glifos.Substring(k * 4, 4), 16) >> (14 - fila * 3 - col) & 1) != 0;
    }

    /// <summary>PNG RGBA de 8 bits con su resolución (pHYs), para que Word lo inserte a su tamaño.</summary>
    static byte[] Codificar(byte[] rgba, int w, int h, int dpi)
    {
        var ms = new MemoryStream();
        ms.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        void Trozo(string tipo, byte[] datos)
        {
            var t = System.Text.Encoding.ASCII.GetBytes(tipo).Concat(datos).ToArray();
            ms.Write(BE(datos.Length)); ms.Write(t); ms.Write(BE((int)Crc(t)));
        }
        Trozo("IHDR", BE(w).Concat(BE(h)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
        int ppm = (int)Math.Round(dpi / 0.0254);
        Trozo("pHYs", BE(ppm).Concat(BE(ppm)).Append((byte)1).ToArray());
        var crudo = new MemoryStream();
        using (var z = new ZLibStream(crudo, CompressionLevel.Optimal, true))
            for (int y = 0; y < h; y++) { z.WriteByte(0); z.Write(rgba, y * w * 4, w * 4); }
        Trozo("IDAT", crudo.ToArray());
        Trozo("IEND", Array.Empty<byte>());
        return ms.ToArray();
    }

    static byte[] BE(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

    static uint Crc(byte[] d)
    {
        uint c = 0xFFFFFFFF;
        foreach (var b in d)
        {
            c ^= b;
            for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
        }
        return ~c;
    }
}

/// <summary>Ficheros Word del servidor: campos MERGEFIELD en el orden del documento y ficheros en uso.</summary>
static class Word
{
    static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
    static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
    static readonly XNamespace Rel = "http://schemas.openxmlformats.org/package/2006/relationships";

    /// <summary>En uso: Word deja junto al fichero abierto su fichero de propietario "~$…", o el
    /// fichero está abierto sin compartir por otro proceso.</summary>
    public static bool EstaBloqueado(string ruta)
    {
        if (string.IsNullOrEmpty(ruta) || !File.Exists(ruta)) return false;
        var nombre = Path.GetFileName(ruta);
        int largo = Path.GetFileNameWithoutExtension(nombre).Length;
        var propietario = Path.Combine(Path.GetDirectoryName(ruta) ?? "", "~$" + nombre[(largo <= 6 ? 0 : largo == 7 ? 1 : 2)..]);
        if (File.Exists(propietario)) return true;
        try { using var f = new FileStream(ruta, FileMode.Open, FileAccess.ReadWrite, FileShare.None); return false; }
        catch (IOException) { return true; }
        catch (UnauthorizedAccessException) { return false; }
    }

    /// <summary>Nombres de los MERGEFIELD: por sección, cuerpo, encabezados y pies.</summary>
    public static List<string> CamposMergeField(string ruta)
    {
        if (!File.Exists(ruta)) throw new ErrorSql(50000, "No se encuentra el documento de la plantilla: " + ruta);
        using var zip = ZipFile.OpenRead(ruta);
        XDocument Parte(string nombre) { var e = zip.GetEntry(nombre); using var s = e.Open(); return XDocument.Load(s); }
        var rels = zip.GetEntry("word/_rels/document.xml.rels") is { } re
            ? Parte(re.FullName).Root.Elements(Rel + "Relationship").ToDictionary(x => (string)x.Attribute("Id"), x => "word/" + ((string)x.Attribute("Target")).TrimStart('/').Replace("word/", ""))
            : new Dictionary<string, string>();
        var cuerpo = Parte("word/document.xml").Root.Element(W + "body");
        var salida = new List<string>();
        var actual = new List<XElement>();
        void Seccion(XElement sectPr)
        {
            salida.AddRange(Campos(actual));
            actual.Clear();
            if (sectPr == null) return;
            foreach (var tipo in new[] { "headerReference", "footerReference" })
                foreach (var cl in new[] { "default", "first", "even" })
                {
                    var refe = sectPr.Elements(W + tipo).FirstOrDefault(x => (string)x.Attribute(W + "type") == cl);
                    if (refe != null && rels.TryGetValue((string)refe.Attribute(R + "id"), out var parte) && zip.GetEntry(parte) != null)
                        salida.AddRange(Campos(new[] { Parte(parte).Root }));
                }
        }
        foreach (var e in cuerpo.Elements())
        {
            if (e.Name == W + "sectPr") { Seccion(e); continue; }
            actual.Add(e);
            var sp = e.Element(W + "pPr")?.Element(W + "sectPr");
            if (sp != null) Seccion(sp);
        }
        if (actual.Count > 0) Seccion(null);
        return salida;
    }

    static IEnumerable<string> Campos(IEnumerable<XElement> partes)
    {
        var encontrados = new List<(int Orden, string Codigo)>();
        var pila = new Stack<(int, System.Text.StringBuilder)>();
        int orden = 0;
        foreach (var e in partes.SelectMany(p => p.DescendantsAndSelf()))
        {
            if (e.Name == W + "fldSimple") encontrados.Add((orden++, (string)e.Attribute(W + "instr") ?? ""));
            else if (e.Name == W + "fldChar")
            {
                var t = (string)e.Attribute(W + "fldCharType");
                if (t == "begin") pila.Push((orden++, new System.Text.StringBuilder()));
                else if (t == "end" && pila.Count > 0) { var (o, sb) = pila.Pop(); encontrados.Add((o, sb.ToString())); }
            }
            else if (e.Name == W + "instrText" && pila.Count > 0) pila.Peek().Item2.Append(e.Value);
        }
        foreach (var (_, codigo) in encontrados.OrderBy(x => x.Orden))
        {
            var c = codigo.Trim();
            if (!c.StartsWith("MERGEFIELD")) continue;
            int fin = c.IndexOf('\\');
            c = c.Substring(10, (fin < 0 ? c.Length : fin) - 10).Trim();
            if (c.Length > 2 && c[0] == '"' && c[^1] == '"') c = c[1..^1];
            yield return c;
        }
    }
}
