/*
 * Lists ten audio tag fields, from Title to Length, valued 0 to 9 in declaration order.
 */
namespace FileWrangler.Engine.Operation.FileTags
{
  //--------------------------------------------------------
  public enum AudioTag
  //--------------------------------------------------------
  {
    Title,
    Artist,
    Album,
    Track,
    TrackCount,
    Year,
    Genre,
    Comment,
    BitRate,
    Length,
  }

}
