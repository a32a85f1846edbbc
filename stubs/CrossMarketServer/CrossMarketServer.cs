// Stand-in for the cross-marketing server that src/Percent calls (marketing data, click reports, the images its answers name).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public static class CrossMarketServer
{
    class Game
    {
        public int id;
        public string name;
        public int priority;
        public string[] countries;
        public Dictionary<string, string> store;
    }

    class Data
    {
        public List<Game> games;
    }

    public static readonly List<string> Clicks = new List<string>();

    static readonly List<Game> games = JsonSerializer.Deserialize<Data>(
        File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "games.json")),
        new JsonSerializerOptions { IncludeFields = true }).games;

    public static HttpListener Start(int port)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(() => Serve(listener, "http://127.0.0.1:" + port));
        return listener;
    }

    static async Task Serve(HttpListener listener, string self)
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            try { Answer(context, self); }
            catch (Exception e) { Console.WriteLine("Server error: " + e.Message); context.Response.StatusCode = 500; }
            Console.WriteLine("Server: " + context.Request.HttpMethod + " " + context.Request.RawUrl + " -> " + context.Response.StatusCode);
            context.Response.Close();
        }
    }

    static void Answer(HttpListenerContext context, string self)
    {
        NameValueCollection query = context.Request.QueryString;
        string path = context.Request.Url.AbsolutePath;
        Game from = games.Find(g => g.id.ToString() == query["id"]);
        int[] size;
        if (path == "/get_marketing_data")
            Send(context, "application/json", JsonSerializer.SerializeToUtf8Bytes(MarketingData(from, query["os"], query["country"], self)));
        else if (path == "/post_cross_click")
            Send(context, "application/json", JsonSerializer.SerializeToUtf8Bytes(Click(from, query)));
        else if (path.StartsWith("/images/") && path.EndsWith(".png") && (size = ImageSize(path.Substring(8, path.Length - 12))) != null)
            Send(context, "image/png", BlankPng(size[0], size[1]));
        else
            context.Response.StatusCode = 404;
    }

    /// <summary>
    /// Offers every game except the caller that has a store for the os and allows the country,
    /// where an empty country list allows all, highest priority first; fewer than five such games
    /// gives success false.
    /// </summary>
    static object MarketingData(Game from, string os, string country, string self)
    {
        if (from == null || os == null)
            return new { success = false };
        var list = games
            .Where(g => g != from && g.store.ContainsKey(os) && (g.countries.Length == 0 || g.countries.Contains(country, StringComparer.OrdinalIgnoreCase)))
            .OrderByDescending(g => g.priority)
            .Select(g => new
            {
                game_id = g.id.ToString(),
                store_url = g.store[os],
                image_url = self + "/images/" + g.id + "_image.png",
                landscape_url = self + "/images/" + g.id + "_landscape.png",
                icon_url = self + "/images/" + g.id + "_icon.png"
            }).ToList();
        if (list.Count < 5)
            return new { success = false };
        return new { success = true, headTitle = self + "/images/head_title.png", subTitle = self + "/images/sub_title.png", marketDataList = list };
    }

    static object Click(Game from, NameValueCollection query)
    {
        Game to = games.Find(g => g.id.ToString() == query["to_id"]);
        if (from == null || to == null)
            return new { success = false };
        string click = from.id + " -> " + to.id + " (" + to.name + ") os=" + query["os"] + " country=" + query["country"];
        lock (Clicks)
            Clicks.Add(click);
        Console.WriteLine("Click: " + click);
        return new { success = true };
    }

    static int[] ImageSize(string name)
    {
        if (name == "head_title") return new[] { 400, 80 };
        if (name == "sub_title") return new[] { 400, 40 };
        string[] parts = name.Split('_');
        if (parts.Length != 2 || !games.Exists(g => g.id.ToString() == parts[0])) return null;
        return parts[1] == "image" ? new[] { 101, 151 } : parts[1] == "landscape" ? new[] { 151, 101 } : parts[1] == "icon" ? new[] { 64, 64 } : null;
    }

    static void Send(HttpListenerContext context, string type, byte[] body)
    {
        context.Response.ContentType = type;
        context.Response.ContentLength64 = body.Length;
        context.Response.OutputStream.Write(body);
    }

    static byte[] BlankPng(int width, int height)
    {
        int stride = width * 4 + 1;
        byte[] pixels = new byte[stride * height];
        for (int i = 0; i < pixels.Length; i++)
            pixels[i] = (byte)(i % stride == 0 ? 0 : 255);
        MemoryStream idat = new MemoryStream();
        using (ZLibStream zlib = new ZLibStream(idat, CompressionLevel.Optimal, true))
            zlib.Write(pixels);
        byte[] ihdr = new byte[13];
        BinaryPrimitives.WriteInt32BigEndian(ihdr, width);
        BinaryPrimitives.WriteInt32BigEndian(ihdr.AsSpan(4), height);
        ihdr[8] = 8;
        ihdr[9] = 6;
        MemoryStream png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        Chunk(png, "IHDR", ihdr);
        Chunk(png, "IDAT", idat.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void Chunk(Stream png, string type, byte[] data)
    {
        byte[] head = new byte[8];
        BinaryPrimitives.WriteInt32BigEndian(head, data.Length);
        Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
        byte[] crc = new byte[4];
        BinaryPrimitives.WriteUInt32BigEndian(crc, Crc(Crc(0xFFFFFFFF, head, 4), data, 0) ^ 0xFFFFFFFF);
        png.Write(head);
        png.Write(data);
        png.Write(crc);
    }

    static uint Crc(uint crc, byte[] data, int start)
    {
        for (int i = start; i < data.Length; i++)
        {
            crc ^= data[i];
            for (int k = 0; k < 8; k++)
                crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
        }
        return crc;
    }
}
