/*
 * Lists twenty image tag fields, valued 0 to 19 in declaration order, from DateTaken through
 * dimensions, camera and exposure settings to FlashMode.
 */
namespace FileWrangler.Engine.Operation.FileTags
{
  //--------------------------------------------------------
  public enum ImageTag
  //--------------------------------------------------------
  {
    DateTaken,
    Width,
    Height,
    Orientation,
    ResolutionUnit,
    Artist,
    Description,
    Comment,
    CameraMake,
    CameraModel,
    FStop,
    ExposureTime,
    IsoSpeed,
    ExposureBias,
    SubjectDistance,
    FocalLength,
    MaxAperture,
    MeterMode,
    LightSource,
    FlashMode
  }

}
