/*
 * Reads the scene depth under a clicked pixel, on a frame where SamplePointNextFrame is set. It
 * copies the depth-stencil buffer into a texture that a shader can read and writes the click
 * position into a constant buffer. It then runs the depth-sampling compute shader, which writes
 * into a GPU-only result buffer. That result is copied to a staging buffer so the CPU can read the
 * first float. The click position and this depth are combined into a normalized-device-coordinate
 * point, which is passed to the communicator. GPU resources are created on the first sample and
 * created again when the depth buffer's size changes.
 */
using HelixToolkit.SharpDX.Core;
using Microsoft.Win32;
using SharpDX;
using SharpDX.Direct3D11;
using SharpDX.DXGI;
using SitePlanner.Viewport.Materials;
using System;
using System.IO;

namespace SitePlanner.Viewport
{
    public class DepthRenderCore : HelixToolkit.SharpDX.Core.Core.MeshRenderCore
    {
        /// <summary>
        /// Pixel position in the depth buffer; it is divided by the buffer's width and height to
        /// get normalized coordinates.
        /// </summary>
        public System.Windows.Point MouseClickPoint { get; set; }
        /// <summary>
        /// A one-shot request: OnRender clears it after one sample is taken.
        /// </summary>
        public bool SamplePointNextFrame { get; set; }

        private SharpDX.Direct3D11.UnorderedAccessView resultAccessView;
        private bool buffersInitialized = false;
        private ComputeShader computeShader;
        /// <summary>
        /// Same size and sample description as the depth buffer; its size is compared against the
        /// live buffer to detect a resize.
        /// </summary>
        private Texture2D copyDepth;
        private SharpDX.Direct3D11.Buffer constantsBuffer;
        private SharpDX.Direct3D11.Buffer resultBuffer;
        private SharpDX.Direct3D11.Buffer stagingBuffer;
        private ShaderResourceView depthResourceView;
        private DepthRenderCoreCommunicator communicator;

        public DepthRenderCore(DepthRenderCoreCommunicator communicator) : base()
        {
            this.communicator = communicator;
            // Links back so that the communicator holds this core.
            this.communicator.Core = this;
        }

        protected override bool OnAttach(IRenderTechnique technique)
        {
            return base.OnAttach(technique);
        }

        protected override void OnRender(RenderContext context, HelixToolkit.SharpDX.Core.Render.DeviceContextProxy deviceContext)
        {
            // When no sample is requested, the method does nothing.
            if (SamplePointNextFrame)
            {
                Texture2D depthResource = ((ComObject)context.RenderHost.RenderBuffer.DepthStencilBuffer.Resource).QueryInterface<Texture2D>();
                // On the first sample copyDepth is null, so this is false; buffersInitialized
                // covers that case instead.
                bool sizeChanged = copyDepth != null &&
                    (copyDepth.Description.Width != depthResource.Description.Width || copyDepth.Description.Height != depthResource.Description.Height);
                this.SetupDX11Buffers(this.Device, depthResource.Description.Width, depthResource.Description.Height, depthResource.Description.SampleDescription, sizeChanged);
                SharpDX.Direct3D11.Device1 device = this.Device;
                // CopyResource needs matching dimensions, which is why the copy texture is
                // recreated on a resize.
                device.ImmediateContext.CopyResource(depthResource, copyDepth);

                DataStream mappedResource;
                // WriteDiscard replaces the whole 16-byte buffer. Only X and Y, 8 bytes, are
                // written.
                device.ImmediateContext.MapSubresource(constantsBuffer, 0, MapMode.WriteDiscard, SharpDX.Direct3D11.MapFlags.None, out mappedResource);
                using (BinaryWriter writer = new BinaryWriter(mappedResource))
                {
                    writer.Write((float)MouseClickPoint.X);
                    writer.Write((float)MouseClickPoint.Y);
                }
                device.ImmediateContext.UnmapSubresource(constantsBuffer, 0);

                device.ImmediateContext.ComputeShader.Set(computeShader);
                device.ImmediateContext.ComputeShader.SetConstantBuffer(0, constantsBuffer);
                device.ImmediateContext.ComputeShader.SetShaderResource(0, depthResourceView);
                device.ImmediateContext.ComputeShader.SetUnorderedAccessView(0, resultAccessView);
                device.ImmediateContext.Dispatch(1, 1, 1);
                // Unbinds the compute shader so the pipeline state does not persist into later
                // draws.
                device.ImmediateContext.ComputeShader.Set(null);

                // resultBuffer has no CPU access, so it is copied into the staging buffer, which
                // can be mapped for reading.
                device.ImmediateContext.CopyResource(resultBuffer, stagingBuffer);
                float result = 0;
                DataStream resultStream;
                // Mapping for read waits until the GPU has finished the dispatch and the copy, so
                // this frame blocks on the GPU.
                device.ImmediateContext.MapSubresource(stagingBuffer, 0, MapMode.Read, SharpDX.Direct3D11.MapFlags.None, out resultStream);
                using (var reader = new BinaryReader(resultStream))
                {
                    result = reader.ReadSingle();
                }
                device.ImmediateContext.UnmapSubresource(stagingBuffer, 0);

                // Maps pixels to the -1..1 range with Y flipped. For example, with a width of 800
                // and X = 400 the result is 400/800*2-1 = 0; with a height of 600 and Y = 0 it is
                // (1-0)*2-1 = 1, the top edge. Z is the sampled depth and W is 1.
                System.Windows.Media.Media3D.Point4D clickPoint = new System.Windows.Media.Media3D.Point4D(
                    (float)MouseClickPoint.X / depthResource.Description.Width * 2 - 1,
                    (((1 - (float)MouseClickPoint.Y / depthResource.Description.Height) * 2) - 1), result, 1f);

                // Cleared before the callback, so a new request made inside the callback stays set
                // for the next frame.
                this.SamplePointNextFrame = false;
                this.communicator.OnReturnNDCPoint(clickPoint);
            }
        }

        private void SetupDX11Buffers(SharpDX.Direct3D11.Device device, int width, int height, SampleDescription sampleDesc, bool sizeChanged = false)
        {
            // Resources are built on the first call and built again only when the caller reports a
            // size change.
            if (!buffersInitialized || sizeChanged)
            {
                //load shader
                computeShader = new ComputeShader(device, ShaderHelper.LoadShaderCode("SitePlanner.Viewport.Materials.Shader.csSampleDepth.cso"));

                // The typeless R24G8 format lets the depth data be copied in and then viewed as a
                // shader resource.
                copyDepth = new Texture2D(device, new Texture2DDescription
                {
                    Format = Format.R24G8_Typeless,
                    MipLevels = 1,
                    ArraySize = 1,
                    BindFlags = BindFlags.ShaderResource,
                    CpuAccessFlags = CpuAccessFlags.None,
                    Height = height,
                    Width = width,
                    OptionFlags = ResourceOptionFlags.None,
                    SampleDescription = sampleDesc,
                    Usage = ResourceUsage.Default
                });

                // Four floats make 16 bytes, the size unit of constant buffers; only the first two
                // floats hold data.
                constantsBuffer = SharpDX.Direct3D11.Buffer.Create(device, new float[4], new BufferDescription
                {
                    BindFlags = BindFlags.ConstantBuffer,
                    CpuAccessFlags = CpuAccessFlags.Write,
                    OptionFlags = ResourceOptionFlags.None,
                    SizeInBytes = sizeof(float) * 4,
                    StructureByteStride = sizeof(float),
                    Usage = ResourceUsage.Dynamic
                });
                // A structured buffer of four 4-byte elements, bound as an unordered access view
                // for the shader to write.
                resultBuffer = SharpDX.Direct3D11.Buffer.Create(device, new float[4], new BufferDescription()
                {
                    BindFlags = BindFlags.ShaderResource | BindFlags.UnorderedAccess,
                    CpuAccessFlags = CpuAccessFlags.None,
                    OptionFlags = ResourceOptionFlags.BufferStructured,
                    SizeInBytes = sizeof(float) * 4,
                    StructureByteStride = sizeof(float),
                    Usage = ResourceUsage.Default
                });
                // Same size and stride as resultBuffer, so CopyResource between them is valid.
                stagingBuffer = SharpDX.Direct3D11.Buffer.Create(device, new float[4], new BufferDescription()
                {
                    BindFlags = BindFlags.None,
                    CpuAccessFlags = CpuAccessFlags.Read,
                    OptionFlags = ResourceOptionFlags.None,
                    SizeInBytes = resultBuffer.Description.SizeInBytes,
                    StructureByteStride = resultBuffer.Description.StructureByteStride,
                    Usage = ResourceUsage.Staging
                });

                //load depth
                ShaderResourceViewDescription depthSRVdesc = new ShaderResourceViewDescription
                {
                    Format = Format.R24_UNorm_X8_Typeless,
                    Dimension = SharpDX.Direct3D.ShaderResourceViewDimension.Texture2D
                };
                // This view reads the 24-bit depth as a normalized 0..1 value and ignores the 8
                // stencil bits.
                depthSRVdesc.Texture2D.MipLevels = 1;
                depthResourceView = new ShaderResourceView(device, copyDepth, depthSRVdesc);

                //load output
                UnorderedAccessViewDescription resultAccess = new UnorderedAccessViewDescription
                {
                    Format = Format.Unknown,
                    Dimension = UnorderedAccessViewDimension.Buffer,
                };
                resultAccess.Buffer.FirstElement = 0;
                // 16 bytes / 4-byte stride = 4 elements.
                resultAccess.Buffer.ElementCount = resultBuffer.Description.SizeInBytes / resultBuffer.Description.StructureByteStride;
                resultAccessView = new UnorderedAccessView(device, resultBuffer, resultAccess);
                buffersInitialized = true;
                sizeChanged = false;
            }
        }
    }
}
