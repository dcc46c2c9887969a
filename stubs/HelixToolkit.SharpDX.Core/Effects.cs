// Stand-in for HelixToolkit.SharpDX.Core: the effects manager (IEffectsManager, EffectsManager,
// DefaultEffectsManager) and render techniques (IRenderTechnique). The manager holds the technique descriptions it
// is given and hands them out by name; it compiles no shaders and creates no Direct3D device.
using HelixToolkit.SharpDX.Core.Shaders;
using System;
using System.Collections.Generic;

namespace HelixToolkit.SharpDX.Core
{
    /// <summary>
    /// The stages of the Direct3D pipeline a shader runs in
    /// </summary>
    public enum ShaderStage
    {
        /// <summary>
        /// Vertex shader
        /// </summary>
        Vertex = 1,
        /// <summary>
        /// Hull shader
        /// </summary>
        Hull = 2,
        /// <summary>
        /// Domain shader
        /// </summary>
        Domain = 4,
        /// <summary>
        /// Pixel shader
        /// </summary>
        Pixel = 16,
    }

    /// <summary>
    /// A named render technique
    /// </summary>
    public interface IRenderTechnique
    {
        /// <summary>
        /// The name of the technique
        /// </summary>
        string Name { get; }
        /// <summary>
        /// The description the technique was made from
        /// </summary>
        TechniqueDescription Description { get; }
    }

    /// <summary>
    /// Hands out render techniques by name
    /// </summary>
    public interface IEffectsManager
    {
        /// <summary>
        /// Returns the technique with the given name
        /// </summary>
        /// <param name="name">The name of the technique</param>
        IRenderTechnique this[string name] { get; }
    }

    /// <summary>
    /// Holds the render techniques added to it
    /// </summary>
    public class EffectsManager : IEffectsManager
    {
        private sealed class RenderTechnique : IRenderTechnique
        {
            public string Name => Description.Name;
            public TechniqueDescription Description { get; }

            public RenderTechnique(TechniqueDescription description)
            {
                this.Description = description;
            }
        }

        private readonly Dictionary<string, IRenderTechnique> techniques = new Dictionary<string, IRenderTechnique>();

        /// <inheritdoc />
        /// <exception cref="ArgumentException">Thrown when no technique with this name was added</exception>
        public IRenderTechnique this[string name]
        {
            get
            {
                if (!techniques.TryGetValue(name, out var technique))
                    throw new ArgumentException(string.Format("Technique {0} does not exist.", name), nameof(name));
                return technique;
            }
        }

        /// <summary>
        /// Adds a technique. A technique with the same name is replaced.
        /// </summary>
        /// <param name="description">The description of the technique</param>
        public void AddTechnique(TechniqueDescription description)
        {
            techniques[description.Name] = new RenderTechnique(description);
        }
    }

    /// <summary>
    /// The effects manager with the package's default techniques. The stand-in draws nothing, so it holds no default
    /// techniques: only those added to it.
    /// </summary>
    public class DefaultEffectsManager : EffectsManager
    {
    }
}
