using System;
using System.IO;
using SIMULTAN;

namespace SitePlanner.Viewport.Materials
{
    /// <summary>
    /// Helper class to load geometry viewer shaders from resources
    /// </summary>
    public static class ShaderHelper
    {
        /// <summary>
        /// Loads the shader code from resources
        /// </summary>
        /// <param name="path">The full resource path to the shader file</param>
        /// <returns></returns>
        public static byte[] LoadShaderCode(string path)
        {
            // The name must be the manifest name: default namespace plus folder path with dots, so
            // moving or renaming a .cso file changes it.
            using (var st = typeof(ShaderHelper).Assembly.GetManifestResourceStream(path))
            {
                // A null stream means no such resource, so a missing name surfaces here rather
                // than as a shader compile error.
                if (st == null)
                {
                    throw new FileNotFoundException(string.Format(Lang.GEO_EXC_SHADER_RESOURCE_NOT_FOUND, path));
                }

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    st.CopyTo(memoryStream);
                    return memoryStream.ToArray();
                }
            }
        }
    }
}
