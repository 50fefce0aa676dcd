/*
 * Checks that a process definition written by XmlSerializeActor.SerializeToXml under the root
 * WFDefine reads back through DeserializeFromXml, and how hand-written XML is read. Each test
 * reads into a fresh WFProcessDefinition, except one that reads two documents into the same object
 * to show what adds up and what does not. The last test switches the thread culture between
 * writing and reading and restores it afterwards.
 */
using System;
using System.Globalization;
using System.Threading;
using GalmeLix.BizPark.Basic;
using Xunit;

namespace GalmeLix.BizPark.Tests.Basic
{
    public class ProcessDefinitionXmlTests
    {
        [Fact]
        public void ExportedDefinitionIsReadBackWithActivitiesLinksActionsAndAttributes()
        {
            WFProcessDefinition def = new WFProcessDefinition();
            def.Name = "Leave";
            WFStartActivityDefinition start = new WFStartActivityDefinition();
            start.Name = "Begin";
            def.AddActivity(start);
            WFTaskActivityDefinition task = new WFTaskActivityDefinition();
            task.Name = "Approve";
            def.AddActivity(task);
            WFGeneralActivityDefinition general = new WFGeneralActivityDefinition();
            general.Name = "Notify";
            def.AddActivity(general);
            start.AddFollowActivity(task);
            WFActionContainer action = new WFActionContainer();
            action.Name = "Mail";
            action.AssemblyName = "Mail.dll";
            action.ClassName = "Mail.Send";
            def.AddLoadAction(action);
            def.Attributes["amount"] = "3";

            WFProcessDefinition read = new WFProcessDefinition();
            // Reading into a new object keeps the check from passing on state left in def; follow
            // links, actions and attributes have to come from the XML alone.
            XmlSerializeActor.DeserializeFromXml(read, XmlSerializeActor.SerializeToXml(def, "WFDefine"));

            Assert.Equal("Leave", read.Name);
            Assert.Equal(3, read.Activities.Length);
            Assert.IsType<WFTaskActivityDefinition>(read.FindActivityByName("Approve"));
            Assert.IsType<WFGeneralActivityDefinition>(read.FindActivityByName("Notify"));
            IWFActivityDefinition[] follows = ((IWFFollowable)read.StartActivity).FollowActivities;
            Assert.Equal("Approve", Assert.Single(follows).Name);
            WFActionContainer readAction = Assert.IsType<WFActionContainer>(Assert.Single(read.LoadActions.Values));
            Assert.Equal("Mail.Send", readAction.ClassName);
            Assert.Equal("3", read.Attributes["amount"]);
        }
    

        [Fact]
        public void ActivityOfUnknownClassIsSkipped()
        {
            WFProcessDefinition read = new WFProcessDefinition();
            // ClassName Start gives the start activity; NoSuch names no class and has to be
            // dropped without throwing, leaving one activity.
            XmlSerializeActor.DeserializeFromXml(read, "<WFDefine name=\"P\"><Activities>" +
                "<Activity ClassName=\"Start\" Name=\"Begin\" Token=\"StartActivity\" />" +
                "<Activity ClassName=\"NoSuch\" Name=\"Lost\" Token=\"NoSuch\" /></Activities></WFDefine>");

            Assert.Equal("Begin", Assert.Single(read.Activities).Name);
        }

        [Fact]
        public void DefinitionReadTwiceKeepsItsEarlierActivitiesAndOneActionOfAName()
        {
            WFProcessDefinition read = new WFProcessDefinition();
            XmlSerializeActor.DeserializeFromXml(read, "<WFDefine name=\"P\"><Activities>" +
                "<Activity ClassName=\"Start\" Name=\"Begin\" Token=\"StartActivity\" /></Activities>" +
                "<Actions><LoadActions><Action name=\"Mail\" /></LoadActions></Actions></WFDefine>");
            XmlSerializeActor.DeserializeFromXml(read, "<WFDefine name=\"P\"><Activities>" +
                "<Activity ClassName=\"Task\" Name=\"Approve\" Token=\"Task\" /></Activities>" +
                "<Actions><LoadActions><Action name=\"Mail\" /></LoadActions></Actions></WFDefine>");

            // Activities add up across reads, Begin then Approve, while load actions are keyed by
            // name, so Mail read twice stays one entry.
            Assert.Equal(2, read.Activities.Length);
            Assert.Equal("Mail", Assert.Single(read.LoadActions.Keys));
        }

        [Fact]
        public void CommentAmongActivitiesAndARepeatedActionNameAreRead()
        {
            WFProcessDefinition read = new WFProcessDefinition();
            // The XML comment sits among the Activity elements, so the reader has to pass over
            // nodes that are not elements.
            XmlSerializeActor.DeserializeFromXml(read, "<WFDefine name=\"P\"><Activities><!-- steps -->" +
                "<Activity ClassName=\"Task\" Name=\"Approve\" Token=\"Task\"><Actions><LoadActions>" +
                "<Action name=\"Mail\" classname=\"A\" /><Action name=\"Mail\" classname=\"B\" />" +
                "</LoadActions></Actions></Activity></Activities></WFDefine>");

            WFActivityDefinition approve = Assert.IsAssignableFrom<WFActivityDefinition>(Assert.Single(read.Activities));
            // Of the two actions named Mail, the later one, with classname B, is the one kept.
            Assert.Equal("B", Assert.IsType<WFActionContainer>(Assert.Single(approve.LoadActions.Values)).ClassName);
        }

        [Fact]
        public void NullAttributeAndFieldAreLeftOutOfTheXml()
        {
            WFProcessDefinition def = new WFProcessDefinition();
            def.Name = "P";
            WFTaskActivityDefinition task = new WFTaskActivityDefinition();
            task.Name = "Approve";
            def.AddActivity(task);
            // Null values set through the indexers must not be written out; reading still gives
            // the one activity and no note.
            def["note"] = null;
            task["memo"] = null;

            WFProcessDefinition read = new WFProcessDefinition();
            XmlSerializeActor.DeserializeFromXml(read, XmlSerializeActor.SerializeToXml(def, "WFDefine"));

            Assert.Equal("Approve", Assert.Single(read.Activities).Name);
            Assert.Null(read["note"]);
        }

        [Fact]
        public void NumbersAndDatesWrittenUnderOneCultureReadBackTheSameUnderAnother()
        {
            WFGraphic graphic = new WFGraphic();
            // 1.0 / 3 has no short decimal form, so exact equality needs full round-trip
            // precision; the 789 ms check that dates keep their milliseconds.
            graphic.Add(new Coordinate("Approve", 1.5, 1.0 / 3, 2, 0));
            WFProcessDefinition def = new WFProcessDefinition();
            def.CreatedDate = new DateTime(2024, 3, 1, 14, 5, 6, 789);
            string graphicXml, defXml;
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // de-DE writes 1.5 as 1,5 and puts the day first in dates, so text formatted by
                // culture would be misread under en-US.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                graphicXml = XmlSerializeActor.SerializeToXml(graphic, "WFGraphic");
                defXml = XmlSerializeActor.SerializeToXml(def, "WFDefine");
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                graphic = new WFGraphic();
                XmlSerializeActor.DeserializeFromXml(graphic, graphicXml);
                def = new WFProcessDefinition();
                XmlSerializeActor.DeserializeFromXml(def, defXml);
            }
            finally
            {
                // Restoring the culture keeps later tests on this thread from running under en-US.
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Coordinate shape = Assert.Single(graphic.Shapes);
            Assert.Equal(1.5, shape.Left);
            Assert.Equal(1.0 / 3, shape.Right);
            Assert.Equal(new DateTime(2024, 3, 1, 14, 5, 6, 789), def.CreatedDate);
        }
    }
}
