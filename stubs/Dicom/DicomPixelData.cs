// Stand-in for fo-dicom's Dicom.Imaging (DicomPixelData, PhotometricInterpretation, PixelRepresentation,
// PlanarConfiguration) and Dicom.IO.Buffer (IByteBuffer, MemoryByteBuffer): uncompressed frames of equal
// size kept one after another in the dataset's PixelData element.
using System.Linq;

namespace Dicom.IO.Buffer
{
    public interface IByteBuffer
    {
        byte[] Data { get; }
    }

    public class MemoryByteBuffer : IByteBuffer
    {
        public byte[] Data { get; }

        public MemoryByteBuffer(byte[] data) { Data = data; }
    }
}

namespace Dicom.Imaging
{
    using Dicom.IO.Buffer;

    public sealed class PhotometricInterpretation
    {
        public string Value { get; }

        private PhotometricInterpretation(string value) { Value = value; }

        public static readonly PhotometricInterpretation Rgb = new PhotometricInterpretation("RGB");
    }

    public enum PixelRepresentation : ushort { Unsigned = 0 }

    public enum PlanarConfiguration : ushort { Interleaved = 0 }

    public class DicomPixelData
    {
        public DicomDataset Dataset { get; }

        private DicomPixelData(DicomDataset dataset) { Dataset = dataset; }

        // newPixelData: start an empty PixelData element; else work on the frames the dataset already holds.
        public static DicomPixelData Create(DicomDataset dataset, bool newPixelData = false)
        {
            // Frames are always kept as uncompressed bytes in one element, whatever the transfer
            // syntax. fo-dicom picks a native or encapsulated pixel data class from the dataset's
            // transfer syntax.
            if (newPixelData)
            {
                dataset.AddOrUpdate(new DicomElement(DicomTag.PixelData, new byte[0]));
                dataset.AddOrUpdate(DicomTag.NumberOfFrames, 0);
            }
            else if (dataset.GetItem(DicomTag.PixelData) == null)
                throw new DicomException("The dataset holds no pixel data");
            return new DicomPixelData(dataset);
        }

        public ushort BitsStored { get => Dataset.Get<ushort>(DicomTag.BitsStored, 0); set => Dataset.AddOrUpdate(DicomTag.BitsStored, value); }
        public ushort BitsAllocated { get => Dataset.Get<ushort>(DicomTag.BitsAllocated, 0); set => Dataset.AddOrUpdate(DicomTag.BitsAllocated, value); }
        public ushort SamplesPerPixel { get => Dataset.Get<ushort>(DicomTag.SamplesPerPixel, 0); set => Dataset.AddOrUpdate(DicomTag.SamplesPerPixel, value); }
        public ushort HighBit { get => Dataset.Get<ushort>(DicomTag.HighBit, 0); set => Dataset.AddOrUpdate(DicomTag.HighBit, value); }
        public PixelRepresentation PixelRepresentation { get => (PixelRepresentation)Dataset.Get<ushort>(DicomTag.PixelRepresentation, 0); set => Dataset.AddOrUpdate(DicomTag.PixelRepresentation, (ushort)value); }
        public PlanarConfiguration PlanarConfiguration { get => (PlanarConfiguration)Dataset.Get<ushort>(DicomTag.PlanarConfiguration, 0); set => Dataset.AddOrUpdate(DicomTag.PlanarConfiguration, (ushort)value); }

        // Appends one frame; it must be Rows x Columns x SamplesPerPixel samples of BitsAllocated bits.
        public void AddFrame(IByteBuffer data)
        {
            int rows = Dataset.Get<int>(DicomTag.Rows, 0), columns = Dataset.Get<int>(DicomTag.Columns, 0);
            int frameSize = rows * columns * SamplesPerPixel * (BitsAllocated / 8);
            // This size check is the stub's own. fo-dicom's native AddFrame adds the buffer to the
            // element's composite buffer without measuring it, then raises NumberOfFrames.
            if (data.Data.Length != frameSize)
                throw new DicomException($"A frame of {data.Data.Length} bytes does not fit {columns}x{rows} pixels");

            var pixels = (DicomElement)Dataset.GetItem(DicomTag.PixelData);
            Dataset.AddOrUpdate(new DicomElement(DicomTag.PixelData, pixels.Bytes.Concat(data.Data).ToArray()));
            Dataset.AddOrUpdate(DicomTag.NumberOfFrames, Dataset.Get<int>(DicomTag.NumberOfFrames, 0) + 1);
        }
    }
}
