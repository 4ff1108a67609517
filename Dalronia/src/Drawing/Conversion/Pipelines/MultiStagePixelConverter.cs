/*
 * Runs a chain of pixel transforms. It decodes the source to ARGB in one of two pipeline arrays,
 * lets each stage in converters read one array and write the other, then encodes the last result
 * into dest. Pipeline arrays come from the caller, or from pipelineBuffers, kept across calls,
 * when the caller passes null. stageBuffers is sized for the stage needing the most scratch arrays
 * and is handed to every stage, so stages never scribble on the pipeline arrays.
 */
using System;
using System.Collections.Generic;
using Dalronia.Drawing.Conversion.Formats;

namespace Dalronia.Drawing.Conversion.Pipelines
{
    internal class MultiStagePixelConverter : PixelTransform
    {
        private PixelData[][] pipelineBuffers;
        private PixelData[][] stageBuffers;
        private DirectPixelConverter directConverter = new DirectPixelConverter();

        /// <summary>
        /// Stages run in list order, each converting ARGB to ARGB.
        /// </summary>
        public readonly List<PixelTransform> converters = new List<PixelTransform>();

        public MultiStagePixelConverter()
            : base(2)
        {
        }

        public override void Convert(PixelData[] src, Int32 srcOffset, PixelFormatConverter srcFormat, PixelData[] dest, Int32 destOffset, PixelFormatConverter destFormat, Int32 count, PixelData[][] buffers)
        {
            PixelFormatConverter argbFormat = Format32bppArgb.Instance;

            Int32 stageCount = converters.Count;

            if ((stageCount == 0) && (srcFormat == destFormat)) {
                // With no stages and identical formats, a fresh DirectPixelConverter copies the
                // pixels directly, and no buffers are needed.
                new DirectPixelConverter().Convert(src, srcOffset, srcFormat, dest, destOffset, destFormat, count);
            } else {
                // Caller-supplied arrays are used as given, so they need two arrays of at least
                // count pixels whenever a stage runs.
                if (buffers == null) {
                    PixelTransform.EnsureBuffers(2, count, ref pipelineBuffers);
                    buffers = pipelineBuffers;
                }

                // The largest ComponentCount among the stages sizes stageBuffers. With no stages
                // it stays 0.
                Int32 maxComponents = 0;
                foreach (PixelTransform converter in converters) {
                    if (converter.ComponentCount > maxComponents) {
                        maxComponents = converter.ComponentCount;
                    }
                }

                PixelTransform.EnsureBuffers(maxComponents, count, ref stageBuffers);

                if (srcFormat == argbFormat) {
                    // An ARGB source is copied into buffers[0] by DirectPixelConverter, since both
                    // sides share a converter.
                    directConverter.Convert(src, srcOffset, srcFormat, buffers[0], 0, argbFormat, count);
                } else {
                    srcFormat.Converter.ConvertToArgb(src, srcOffset, srcFormat, buffers[0], 0, argbFormat, count);
                }

                for (Int32 i = 0; i < stageCount; i++) {
                    // Stage i reads buffers[i % 2] and writes the other array. With three stages
                    // the flow is 0 to 1, 1 to 0, then 0 to 1.
                    converters[i].Convert(buffers[i % 2], 0, argbFormat, buffers[(i + 1) % 2], 0, argbFormat, count, stageBuffers);
                }

                if (destFormat == argbFormat) {
                    // The final output sits in buffers[stageCount % 2]: buffers[1] after three
                    // stages, and buffers[0] when there are none.
                    directConverter.Convert(buffers[stageCount % 2], 0, argbFormat, dest, destOffset, destFormat, count);
                } else {
                    destFormat.Converter.FromArgb(buffers[stageCount % 2], 0, argbFormat, dest, destOffset, destFormat, count);
                }
            }
        }
    }
}
