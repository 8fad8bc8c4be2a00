/*
 * Exercises the workplace adapter end to end against the shared test server: signing in and out,
 * creating objects from templates and then reading, editing, archiving and deleting them, walking
 * the folder tree, and uploading and removing a file. Every test except the first gets its adapter
 * from TestServer.SignedIn, so all tests share one server and its data. Failures are checked
 * through exception message text, such as a 404 status or a server validation message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Value;
using RenreRio.Sync.Adapters;
using RenreRio.Sync.Adapters.DtoNew;
using RenreRio.Sync.Adapters.Folders;
using RenreRio.Sync.Adapters.Template;
using RenreRio.Sync.Model;
using Xunit;
using Value = RenreRio.Sync.Model.Value;
using ValueType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType;

namespace RenreRio.Tests
{
    public class WorkplaceAdapterTests
    {
        [Fact]
        public void SignInChecksThePasswordAndSignOutEndsTheSession()
        {
            var workplace = new RenreRioWorkplaceAdapter();
            workplace.Open(TestServer.Url, "admin", "wrong");
            // A rejected password surfaces as a plain Exception carrying the server's text, and
            // the adapter stays signed out.
            var error = Assert.Throws<Exception>(() => workplace.SignIn());
            Assert.Contains("Wrong user name or password", error.Message);
            Assert.False(workplace.IsSignedIn);

            // Reopening the same adapter with the right password shows that a failed sign-in
            // leaves it reusable.
            workplace.Open(TestServer.Url, "admin", "admin");
            workplace.SignIn();
            Assert.True(workplace.IsSignedIn);
            Assert.Equal("Demo workplace", workplace.CurrentWorkplaceName);
            Assert.Equal("admin", workplace.Me().UserName);
            // A successful sign-in stores the server address in Settings.Default.ServerUrl.
            Assert.Equal(TestServer.Url, Settings.Default.ServerUrl);

            workplace.SignOut();
            Assert.False(workplace.IsSignedIn);
            // After SignOut, requests are refused with InvalidOperationException rather than a
            // server error.
            Assert.Throws<InvalidOperationException>(() => workplace.GetObject(1001));
        }

        [Fact]
        public void ObjectIsCreatedFromItsTemplateReadEditedArchivedAndDeleted()
        {
            var workplace = TestServer.SignedIn();
            var templates = new CyraliaObjectTemplateBuilder(workplace);
            var creator = new CyraliaObjectCreator(workplace, null);
            var builder = new LpObjectBuilder(workplace, templates);
            var editor = new LpObjectsEditor(workplace, null);

            // Build takes either one slash-separated path or separate parts, as the element
            // template below uses.
            var sectionTemplate = templates.Build("Construction/Section");
            // The section is created first because the element's syncsection relation needs its
            // id.
            var sectionId = creator.Create(sectionTemplate, new BaseObject(new List<IValue>
            {
                Value.Create("name", "Section A", "name", false, ValueType.String),
                Value.Create("syncsectioncode", "S-1", "syncsectioncode", true, ValueType.String)
            }, sectionTemplate));
            var elementTemplate = templates.Build("Construction", "Element");
            var elementId = creator.Create(elementTemplate, new BaseObject(new List<IValue>
            {
                Value.Create("name", "Wall", "name", false, ValueType.String),
                Value.Create("syncsection", sectionId, "syncsection", true, ValueType.Relation),
                Value.Create("syncvolume", 2.5, "syncvolume", true, ValueType.Double)
            }, elementTemplate));

            var element = builder.BuildObject(elementId);
            Assert.Equal("Wall", element.Name);
            Assert.Equal(sectionId, element.GetValue("syncsection").ValueAsRelation());
            Assert.Equal(2.5, element.GetValue("syncvolume").ValueAsDouble());
            // The author value is not supplied by the test, yet it is expected to read back as id
            // 1.
            Assert.Equal(1L, element.GetValue("author").ValueAsRelation());
            // A builder made for the Section template still reads the element by id.
            Assert.Equal("Wall", new LpObjectBuilder(workplace, "Construction", "Section").BuildObject(elementId).Name);
            Assert.ThrowsAny<Exception>(() => templates.Build("Construction", "Missing"));

            // Edit sends only the listed value, so rereading shows syncvolume changed from 2.5 to
            // 4.0.
            editor.Edit(element, new List<IValue> { Value.Create("syncvolume", 4.0, "syncvolume", true, ValueType.Double) });
            Assert.Equal(4.0, builder.BuildObject(elementId).GetValue("syncvolume").ValueAsDouble());

            var missingCode = Assert.Throws<Exception>(() => creator.Create(sectionTemplate,
                new BaseObject(new List<IValue> { Value.Create("name", "No code", "name", false, ValueType.String) }, sectionTemplate)));
            // The expected text contains backslash-escaped quotes around Code, so the message
            // carries the server's escaped text.
            Assert.Contains("\\\"Code\\\" is required", missingCode.Message);

            // Recounts on each call how many entries listed under path 400 have the element's id,
            // so the same check can run again after archiving.
            var folderObjects = new Func<int>(() => workplace.GetObjectIdsByPathId(400, 1).ToObject<ObjectsInPathDto>().data.Count(x => x.id == elementId));
            Assert.Equal(1, folderObjects());
            Assert.Equal("Section A", builder.BuildObjectsByAttribute<BaseObject>(element, "syncsection").Single().Name);
            editor.Delete(new List<IBaseObject> { builder.BuildObject(sectionId) });
            // Once the section is deleted, following the relation fails with the 404 in
            // InnerException, unlike GetObject, whose own message holds it.
            Assert.Contains("404", Assert.Throws<Exception>(() => builder.BuildObjectsByAttribute<BaseObject>(element, "syncsection")).InnerException.Message);
            editor.Archive(new List<IBaseObject> { element });
            // Archiving drops the element from the folder listing, yet it can still be deleted
            // afterwards.
            Assert.Equal(0, folderObjects());
            editor.Delete(new List<IBaseObject> { element });
            Assert.Contains("404", Assert.Throws<Exception>(() => workplace.GetObject(elementId)).Message);
        }

        [Fact]
        public void FolderTreeAndObjectsOfAFolder()
        {
            var workplace = TestServer.SignedIn();
            // Exactly one system category is expected, and it must be abstract, and its id roots
            // the folder tree.
            var projectCategory = workplace.GetSystemCategories().Single();
            Assert.True(projectCategory.IsAbstract);

            var folders = new RenreRioFolderAdapter(workplace).GetObjectPaths(projectCategory.Id).ToObject<FoldersDto>();
            var active = folders.data.Single().children.Single(x => x.name == "Active");
            var objects = workplace.GetObjectIdsByPathId(active.id, 1).ToObject<ObjectsInPathDto>();
            // Equal compares sequences in order, so the listing must return the objects in this
            // order.
            Assert.Equal(new[] { "Riverside tower", "School No. 5" }, objects.data.Select(x => x.name));
            Assert.Contains(workplace.GetMenuCategories(), x => x.Name == "Bim");
        }

        [Fact]
        public void FileIsUploadedAndRemoved()
        {
            var workplace = TestServer.SignedIn();
            // GetTempFileName creates an empty file, so content is written to give the upload a
            // non-empty body.
            var path = Path.GetTempFileName();
            File.WriteAllText(path, "model");

            // UploadFile returns a task, and Result blocks until the new id arrives.
            var fileId = workplace.UploadFile(path).Result;
            Assert.True(fileId > 0);
            workplace.RemoveFile(fileId);
            // Removing the same id a second time gives 404, which shows the first removal took
            // effect.
            Assert.Contains("404", Assert.Throws<Exception>(() => workplace.RemoveFile(fileId)).Message);
        }
    }
}
