// Stand-in for HelixToolkit.SharpDX.Core.Shaders: shader, pass and technique descriptions and the package's
// default descriptions, held as given. No shader is compiled or loaded onto a device.
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using SharpDX.DXGI;

namespace HelixToolkit.SharpDX.Core.Shaders
{
    /// <summary>
    /// Reads the constant buffers and resources a shader uses from its byte code
    /// </summary>
    public class ShaderReflector
    {
    }

    /// <summary>
    /// A shader: its name, stage and byte code
    /// </summary>
    public class ShaderDescription
    {
        /// <summary>
        /// The name of the shader
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// The pipeline stage the shader runs in
        /// </summary>
        public ShaderStage ShaderType { get; }
        /// <summary>
        /// The reflector used on the byte code
        /// </summary>
        public ShaderReflector Reflector { get; }
        /// <summary>
        /// The compiled byte code
        /// </summary>
        public byte[] ByteCode { get; }

        /// <summary>
        /// Creates a new shader description
        /// </summary>
        /// <param name="name">The name of the shader</param>
        /// <param name="type">The pipeline stage the shader runs in</param>
        /// <param name="reflector">The reflector used on the byte code</param>
        /// <param name="byteCode">The compiled byte code</param>
        public ShaderDescription(string name, ShaderStage type, ShaderReflector reflector, byte[] byteCode)
        {
            this.Name = name;
            this.ShaderType = type;
            this.Reflector = reflector;
            this.ByteCode = byteCode;
        }
    }

    /// <summary>
    /// The vertex input layout of a technique
    /// </summary>
    public class InputLayoutDescription
    {
        /// <summary>
        /// The name of the vertex shader byte code the layout is checked against
        /// </summary>
        public string ShaderByteCodeName { get; }
        /// <summary>
        /// The vertex input elements
        /// </summary>
        public InputElement[] InputElements { get; }

        /// <summary>
        /// Creates a new input layout description
        /// </summary>
        /// <param name="shaderByteCodeName">The name of the vertex shader byte code the layout is checked against</param>
        /// <param name="inputElements">The vertex input elements</param>
        /// <param name="name">Name of the layout; the stand-in does not keep it</param>
        public InputLayoutDescription(string shaderByteCodeName, InputElement[] inputElements, string name = null)
        {
            this.ShaderByteCodeName = shaderByteCodeName;
            this.InputElements = inputElements;
        }
    }

    /// <summary>
    /// One pass of a technique: its shaders and pipeline states
    /// </summary>
    public class ShaderPassDescription
    {
        /// <summary>
        /// The name of the pass
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// The shaders of the pass
        /// </summary>
        public ShaderDescription[] ShaderList { get; set; }
        /// <summary>
        /// The blend state
        /// </summary>
        public BlendStateDescription? BlendStateDescription { get; set; }
        /// <summary>
        /// The depth stencil state
        /// </summary>
        public DepthStencilStateDescription? DepthStencilStateDescription { get; set; }
        /// <summary>
        /// The primitive topology the pass draws
        /// </summary>
        public PrimitiveTopology Topology { get; set; } = PrimitiveTopology.TriangleList;

        /// <summary>
        /// Creates a new pass description
        /// </summary>
        /// <param name="name">The name of the pass</param>
        public ShaderPassDescription(string name)
        {
            this.Name = name;
        }
    }

    /// <summary>
    /// A named technique: its input layout and passes
    /// </summary>
    public class TechniqueDescription
    {
        /// <summary>
        /// The name of the technique
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// The vertex input layout
        /// </summary>
        public InputLayoutDescription InputLayoutDescription { get; set; }
        /// <summary>
        /// The passes
        /// </summary>
        public ShaderPassDescription[] PassDescriptions { get; set; }

        /// <summary>
        /// Creates a new technique description
        /// </summary>
        /// <param name="name">The name of the technique</param>
        public TechniqueDescription(string name)
        {
            this.Name = name;
        }
    }

    /// <summary>
    /// Names of the package's vertex shader byte codes
    /// </summary>
    public static class DefaultVSShaderByteCodes
    {
        /// <summary>
        /// The default mesh vertex shader
        /// </summary>
        public static string VSMeshDefault => "vsMeshDefault";
    }

    /// <summary>
    /// The package's vertex input layouts
    /// </summary>
    public static class DefaultInputLayout
    {
        /// <summary>
        /// The mesh vertex: position, normal, tangent, bitangent, texture coordinate and color
        /// </summary>
        public static InputElement[] VSInput { get; } = new InputElement[]
        {
            new InputElement("POSITION", 0, Format.R32G32B32A32_Float, InputElement.AppendAligned, 0),
            new InputElement("NORMAL", 0, Format.R32G32B32_Float, InputElement.AppendAligned, 0),
            new InputElement("TANGENT", 0, Format.R32G32B32_Float, InputElement.AppendAligned, 0),
            new InputElement("BINORMAL", 0, Format.R32G32B32_Float, InputElement.AppendAligned, 0),
            new InputElement("TEXCOORD", 0, Format.R32G32_Float, InputElement.AppendAligned, 1),
            new InputElement("COLOR", 0, Format.R32G32B32A32_Float, InputElement.AppendAligned, 2),
        };
    }

    /// <summary>
    /// The package's vertex shaders. The stand-in ships no byte code.
    /// </summary>
    public static class DefaultVSShaderDescriptions
    {
        /// <summary>
        /// The default mesh vertex shader
        /// </summary>
        public static ShaderDescription VSMeshDefault { get; } = new ShaderDescription(DefaultVSShaderByteCodes.VSMeshDefault, ShaderStage.Vertex, new ShaderReflector(), null);
    }

    /// <summary>
    /// The package's pixel shaders. The stand-in ships no byte code.
    /// </summary>
    public static class DefaultPSShaderDescriptions
    {
        /// <summary>
        /// The Blinn-Phong mesh pixel shader
        /// </summary>
        public static ShaderDescription PSMeshBlinnPhong { get; } = new ShaderDescription("psMeshBlinnPhong", ShaderStage.Pixel, new ShaderReflector(), null);
    }

    /// <summary>
    /// The package's blend states
    /// </summary>
    public static class DefaultBlendStateDescriptions
    {
        /// <summary>
        /// Alpha blending: source alpha over the inverse source alpha
        /// </summary>
        public static BlendStateDescription BSAlphaBlend
        {
            get
            {
                var description = BlendStateDescription.Default();
                description.RenderTarget[0].IsBlendEnabled = true;
                description.RenderTarget[0].SourceBlend = BlendOption.SourceAlpha;
                description.RenderTarget[0].DestinationBlend = BlendOption.InverseSourceAlpha;
                description.RenderTarget[0].BlendOperation = BlendOperation.Add;
                description.RenderTarget[0].SourceAlphaBlend = BlendOption.One;
                description.RenderTarget[0].DestinationAlphaBlend = BlendOption.InverseSourceAlpha;
                description.RenderTarget[0].AlphaBlendOperation = BlendOperation.Add;
                description.RenderTarget[0].RenderTargetWriteMask = ColorWriteMaskFlags.All;
                return description;
            }
        }

        /// <summary>
        /// Blending for order independent transparency: colors add up in the first target, the second target
        /// multiplies the revealage
        /// </summary>
        public static BlendStateDescription BSOITBlend
        {
            get
            {
                var description = BlendStateDescription.Default();
                description.IndependentBlendEnable = true;
                description.RenderTarget[0].IsBlendEnabled = true;
                description.RenderTarget[0].SourceBlend = BlendOption.One;
                description.RenderTarget[0].DestinationBlend = BlendOption.One;
                description.RenderTarget[0].BlendOperation = BlendOperation.Add;
                description.RenderTarget[0].SourceAlphaBlend = BlendOption.One;
                description.RenderTarget[0].DestinationAlphaBlend = BlendOption.One;
                description.RenderTarget[0].AlphaBlendOperation = BlendOperation.Add;
                description.RenderTarget[0].RenderTargetWriteMask = ColorWriteMaskFlags.All;
                description.RenderTarget[1].IsBlendEnabled = true;
                description.RenderTarget[1].SourceBlend = BlendOption.Zero;
                description.RenderTarget[1].DestinationBlend = BlendOption.InverseSourceColor;
                description.RenderTarget[1].BlendOperation = BlendOperation.Add;
                description.RenderTarget[1].SourceAlphaBlend = BlendOption.Zero;
                description.RenderTarget[1].DestinationAlphaBlend = BlendOption.InverseSourceAlpha;
                description.RenderTarget[1].AlphaBlendOperation = BlendOperation.Add;
                description.RenderTarget[1].RenderTargetWriteMask = ColorWriteMaskFlags.All;
                return description;
            }
        }
    }

    /// <summary>
    /// The package's depth stencil states
    /// </summary>
    public static class DefaultDepthStencilDescriptions
    {
        /// <summary>
        /// Depth test less or equal, depth written
        /// </summary>
        public static DepthStencilStateDescription DSSDepthLessEqual
        {
            get
            {
                var description = DepthStencilStateDescription.Default();
                description.IsDepthEnabled = true;
                description.DepthWriteMask = DepthWriteMask.All;
                description.DepthComparison = Comparison.LessEqual;
                return description;
            }
        }

        /// <summary>
        /// Depth test less, depth not written
        /// </summary>
        public static DepthStencilStateDescription DSSLessNoWrite
        {
            get
            {
                var description = DepthStencilStateDescription.Default();
                description.IsDepthEnabled = true;
                description.DepthWriteMask = DepthWriteMask.Zero;
                description.DepthComparison = Comparison.Less;
                return description;
            }
        }
    }
}
