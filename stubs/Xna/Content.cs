// Stand-in for the XNA Framework 3.1: the content loader. It reads placeholder files from the
// program's folder. Only the members that the game calls are here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Microsoft.Xna.Framework.Content
{
    public sealed class ContentLoadException : Exception
    {
        internal ContentLoadException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Loads each asset once, until <see cref="Unload"/>: a texture takes its size from its PNG
    /// header, a font its size from its .spritefont XML, a model is one mesh, and a song is its
    /// name.
    /// </summary>
    public sealed class ContentManager
    {
        private readonly Game game;
        private readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

        internal ContentManager(Game game)
        {
            this.game = game;
            this.RootDirectory = string.Empty;
        }

        public string RootDirectory { get; set; }

        /// <summary>
        /// Loads the one file under <see cref="RootDirectory"/> with the asset's name, whatever
        /// its extension. Backslashes in the name separate folders.
        /// </summary>
        public T Load<T>(string assetName)
        {
            if (!this.loaded.ContainsKey(assetName))
            {
                this.loaded[assetName] = Read(typeof(T), assetName, FindFile(assetName));
            }
            return (T)this.loaded[assetName];
        }

        public void Unload()
        {
            this.loaded.Clear();
        }

        private string FindFile(string assetName)
        {
            string path = StandIn.PathOf(Path.Combine(this.RootDirectory, assetName));
            string folder = Path.GetDirectoryName(path);
            string[] files = Directory.Exists(folder)
                ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
            if (files.Length != 1)
            {
                throw new ContentLoadException(string.Format("No single file for the asset {0}", assetName));
            }
            return files[0];
        }

        private object Read(Type type, string assetName, string file)
        {
            object asset;
            if (type == typeof(Texture2D))
            {
                byte[] header = new byte[24];
                using (FileStream input = File.OpenRead(file))
                {
                    input.ReadExactly(header, 0, header.Length);
                }
                asset = new Texture2D(assetName, BigEndian(header, 16), BigEndian(header, 20));
            }
            else if (type == typeof(SpriteFont))
            {
                asset = new SpriteFont(float.Parse(XDocument.Load(file).Root.Element("Asset").Element("Size").Value));
            }
            else if (type == typeof(Model))
            {
                asset = new Model(this.game.GraphicsDevice);
            }
            else if (type == typeof(Effect))
            {
                asset = new Effect(this.game.GraphicsDevice);
            }
            else
            {
                asset = new Song(Path.GetFileName(assetName.Replace('\\', '/')));
            }
            return asset;
        }

        private static int BigEndian(byte[] bytes, int offset)
        {
            return bytes[offset] << 24 | bytes[offset + 1] << 16 | bytes[offset + 2] << 8 | bytes[offset + 3];
        }
    }
}
