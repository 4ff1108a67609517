/*
 * Holds the size, component count and colour model of an image, plus the decoding parameters that
 * extend them, and gives abstract filter streams access to that data. FilterStream wraps an
 * underlying Stream and keeps an ImageWrapper, so every filter built on the same wrapper reads the
 * same ImageInfo object.
 */
using System.IO;
using Dalronia.Drawing.Colors;

namespace Dalronia.PDF.Input.CosLevel.Filters {
  internal class ImageInfo {
    private int width, height;

    /// <summary>
    /// Width of image in pixels. 
    /// </summary>
    /// <returns>Width of image in pixels.</returns>
    public int Width {
      get {
        return width;
      }
    }

    /// <summary>
    /// Height of image in pixels. 
    /// </summary>
    /// <returns>Height of image in pixels.</returns>
    public int Height {
      get {
        return height;
      }
    }
    
    /// <summary>
    /// Количество бит на пиксель.
    /// </summary>
    public int ComponentCount {
      get {
        return componentCount;
      }
    }

    /// <summary>
    /// Defaults to 1, so ComponentCount reports a single component unless another value is stored.
    /// </summary>
    private int componentCount = 1;

    private ColorModel colorSpace;

    /// <summary>
    /// The DeviceRGB, DeviceGray (Indexed?) ColorSpace.
    /// </summary>
    public ColorModel ColorSpace {
      get {
        return colorSpace;
      }
    }
  }

  /// <summary>
  /// Adds decoding parameters (colors, bits per component, columns) on top of the image's shape and
  /// colour model.
  /// </summary>
  internal class ImageParams : ImageInfo {
    private int colors, bitsPerComponent, columns;

    public int Colors {
      get {
        return colors;
      }
    }

    public int BitsPerComponent {
      get {
        return bitsPerComponent;
      }
    }

    public int Columns {
      get {
        return columns;
      }
    }
  }

  internal class ImageWrapper {
    private ImageInfo image;

    public ImageWrapper(ImageInfo image) {
      this.image = image;
    }

    public ImageInfo Image {
      get {
        return image;
      }
    }
  }

  internal abstract class FilterStream : Stream {
    /// <summary>
    /// A filter can't seek, so callers must read it sequentially from start to end.
    /// </summary>
    public override bool CanSeek {
      get {
        return false;
      }
    }

    private Stream baseStream;
    private ImageWrapper source;

    /// <summary>
    /// Defaults to false; the constructor doesn't take it, so it can only be changed through the
    /// property.
    /// </summary>
    private bool leaveOpen;

    public bool LeaveOpen {
      get {
        return leaveOpen;
      }
      set {
        leaveOpen = value;
      }
    }

    protected FilterStream(Stream baseStream, ImageWrapper source) {
      this.baseStream = baseStream;
      this.source = source;
    }

    public ImageWrapper Source {
      get {
        return source;
      }
    }

  }
}
