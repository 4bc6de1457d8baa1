/*
 * Checks that giving a tag value collection a narrower descriptor set drops the values of tags the
 * new set does not describe, while the rest keep their values.
 */
namespace FileWrangler.Tests
{
    using System;
    using FileWrangler.Engine.Operation.FileTags;
    using WelmeLio.Core.Text.Serialisation.Shared;
    using Xunit;

    public class FileTagTests
    {
        [Fact]
        public void Descriptors_AssigningOtherDescriptors_DropsTheTagsTheyDoNotDescribe()
        {
            // The two IDs share a disposition and differ only by number, so they are distinct keys
            // in both descriptor collections.
            TagID title = new TagID(FileDisposition.Audio, 1);
            TagID artist = new TagID(FileDisposition.Audio, 2);
            TagDescriptorCollection both = new TagDescriptorCollection();
            both.Add(title, TypeCode.String, "Title");
            both.Add(artist, TypeCode.String, "Artist");
            TagDescriptorCollection titleOnly = new TagDescriptorCollection();
            titleOnly.Add(title, TypeCode.String, "Title");
            TagValueCollection values = new TagValueCollection(both);
            values.Add(title, "t");
            values.Add(artist, "a");

            values.Descriptors = titleOnly;

            Assert.Equal(new[] { title }, values.TagIDs());
            Assert.Equal("t", values[title].Value);
        }
    }
}
