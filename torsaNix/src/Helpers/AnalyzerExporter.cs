using System;
using Brume;
using IQLib;
using System.IO;
using System.Xml;
using System.Threading;
using System.Diagnostics;
using System.Runtime.Serialization.Formatters.Binary;


namespace torsaNix.Helpers
{
    class WorkerArgument
    {
        public TeamTracker Snapshot { get; set; }
        public String Filename { get; set; }
    }

    class AnalyzerExporter
    {
        /// <summary>
        /// Copies the live TeamTracker on the calling thread, then writes the copy on a new thread,
        /// so later scoring does not change the exported teams. Serialization errors are thrown
        /// here, to the caller.
        /// </summary>
        public static void ExportAsync(string fileName)
        {
            // create a snapshot
            TeamTracker snapShot = null;

            // deep clone the team tracker through an in-memory serialization round trip,
            // so no Clone() has to be implemented in all classes down the route.
            // the snapshot only holds the history per question, so it stays small.
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter serializer = new BinaryFormatter();               
                serializer.Serialize(ms, TeamTracker.Instance);
                ms.Position = 0;

                snapShot = (TeamTracker)serializer.Deserialize(ms);
            }

            
            // A new Thread is a foreground thread by default, so the process stays alive until the
            // export finishes.
            Thread exportThread = new Thread(WorkerThreadFunction);
            exportThread.Start(new WorkerArgument() { Filename = fileName, Snapshot = snapShot });
        }
        
        /// <summary>
        /// Every exception is caught and logged here; an unhandled one on this thread would end the
        /// process. A failed rename inside Export is only logged, so the success message is still
        /// written.
        /// </summary>
        private static void WorkerThreadFunction(object workerArgument)
        {
            try
            {
                Stopwatch stopWatch = Stopwatch.StartNew();
                WorkerArgument argument = workerArgument as WorkerArgument;

                Export(argument.Filename, argument.Snapshot);

                stopWatch.Stop();

                String message = String.Format("Successfully saved intermediate analyzer data to file '{0}'", argument.Filename);
                BrumeLog.info(null, message);
            }
            catch(Exception exception)
            {
                BrumeLog.error(null, exception.ToString());
            }
        }

        /// <summary>
        /// Synchronous export from the live tracker; exceptions reach the caller.
        /// </summary>
        public static void Export(string fileName)
        {
            Export(fileName, TeamTracker.Instance);
        }

        private static void Export(string fileName, TeamTracker teamTracker)
        {
            // fileName needs a directory part: a bare name gives an empty directory, which
            // CreateDirectory rejects.
            if (!(Directory.Exists(Path.GetDirectoryName(fileName))))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            }

            XmlDocument xmlContent = new XmlDocument();
            XmlElement analyzer = xmlContent.CreateElement("analyzer");
            AddAttribute(analyzer, "version", "1.0");
            xmlContent.AppendChild(analyzer);

            
            XmlElement session = xmlContent.CreateElement("session");
            AddAttribute(session, "keypads", teamTracker.EnabledTeams.ToString());
            // Time of the export, not of the session.
            AddAttribute(session, "date", DateTime.Now.ToString("u"));
            AddAttribute(session, "location", string.Empty);
            // Only the teams come from the snapshot; the file name and all questions are read from
            // QuizForm.SlideStore at write time.
            AddAttribute(session, "file", QuizForm.SlideStore.FileName);
            analyzer.AppendChild(session);


            // <teams>
            XmlElement teams = xmlContent.CreateElement("teams");
            analyzer.AppendChild(teams);

            Team[] enabledTeams = teamTracker.GetEnabledTeams();
            foreach (Team team in enabledTeams)
            {
                XmlElement node = xmlContent.CreateElement("team");
                teams.AppendChild(node);
                AddAttribute(node, "id", team.Id.ToString());
                AddAttribute(node, "name", XmlHelper.SanitizeXmlString(team.Name));
                AddAttribute(node, "avatar", team.AvatarName);
                AddAttribute(node, "score", team.Score.ToString());
                AddAttribute(node, "time-used", team.TimeUsed.ToString());
                AddAttribute(node, "buzzer-id", team.Handset.ToString());
                if (!String.IsNullOrEmpty(team.DemographicGroup))
                    AddAttribute(node, "group", team.DemographicGroup);                
            }
            // </teams>


            XmlElement questions = xmlContent.CreateElement("questions");
            analyzer.AppendChild(questions);


            // i runs over all slides and non-question slides are skipped, so the exported index is
            // the 1-based slide position: a question right after one title slide gets index 2, and
            // indexes may have gaps.
            for (int i = 0; i < QuizForm.SlideStore.Count; ++i)
            {
                Question question = QuizForm.SlideStore[i] as Question;
                if (question != null)
                {

                    XmlElement questionElm = xmlContent.CreateElement("question");
                    AddAttribute(questionElm, "type", question.Type.ToString().ToLower());
                    AddAttribute(questionElm, "index", (1+i).ToString());
                    AddAttribute(questionElm, "text", XmlHelper.SanitizeXmlString(question.Question.Text));
                    AddAttribute(questionElm, "points-at-start", question.Points.ToString());
                    AddAttribute(questionElm, "points-at-end", question.PointsLow.ToString());
                    AddAttribute(questionElm, "voting", question.Voting.ToString().ToLower());
                    AddAttribute(questionElm, "answer-time", question.AnswerTime.ToString());
                    AddAttribute(questionElm, "category", XmlHelper.SanitizeXmlString(question.Category));


                    XmlElement answers = xmlContent.CreateElement("answers");
                    for (int j = 0; j < question.AnswerCount; ++j)
                    {
                        XmlElement answerElm = xmlContent.CreateElement("answer");
                        var answer = question.Answer(j);
                        AddAttribute(answerElm, "text", XmlHelper.SanitizeXmlString(answer.Text));
                        AddAttribute(answerElm, "answer", answer.IndexAlpha);

                        // Only real questions score answers: correct ones carry Points and wrong
                        // ones minus PointsToLoose (5 becomes -5). Answers of all other questions
                        // are false with 0.
                        if (question.IsRealQuestion)
                        {
                            if (answer.CorrectAnswer)
                            {
                                AddAttribute(answerElm, "correct", "true");
                                AddAttribute(answerElm, "points", question.Points.ToString());
                            }
                            else
                            {
                                AddAttribute(answerElm, "correct", "false");
                                AddAttribute(answerElm, "points", (-question.PointsToLoose).ToString());
                            }
                        }
                        else
                        {
                            AddAttribute(answerElm, "correct", "false");
                            AddAttribute(answerElm, "points", "0");
                        }

                        answers.AppendChild(answerElm);
                    }


                    XmlElement responses = xmlContent.CreateElement("responses");

                    // Diagram and Dragdrop questions keep an empty responses element.
                    if (question.Type != Slide.SlideType.Diagram && question.Type != Slide.SlideType.Dragdrop)
                    {
                        foreach (Team team in enabledTeams)
                        {
                            // Votes are keyed by the slide index i, not by a count of questions.
                            if (team.HasVoteAtQuestion(i))
                            {
                                XmlElement responseElm = xmlContent.CreateElement("response");
                                var answer = team.VoteAtQuestion(i);
                                AddAttribute(responseElm, "team-id", team.Id.ToString());
                                AddAttribute(responseElm, "team-name", XmlHelper.SanitizeXmlString(team.Name));
                                AddAttribute(responseElm, "answer", XmlHelper.SanitizeXmlString(answer.Answer));
                                AddAttribute(responseElm, "score", answer.Score.ToString());
                                AddAttribute(responseElm, "points", answer.ReceivedPoints.ToString());
                                AddAttribute(responseElm, "time", answer.Time.ToString());

                                responses.AppendChild(responseElm);
                            }
                        }
                    }

                    questionElm.AppendChild(answers);
                    questionElm.AppendChild(responses);

                    questions.AppendChild(questionElm);
                }
            }

            // write to file
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.Indent = true;

            // The XML goes to a '~'-prefixed file in the same directory; the finally block
            // replaces fileName with it on success and on failure alike.
            string aDir  =  Path.GetDirectoryName(fileName);		// get path to directory
            string aName =  Path.GetFileName(fileName);             // get the file name
            string aPath =  Path.Combine(aDir, "~" + aName);        // compose a new path to a temporary file

            try
            {
                // try to save to a temporary file first
                using (XmlWriter writer = XmlWriter.Create(aPath, xmlWriterSettings))
                {
                    xmlContent.WriteTo(writer);
                }
            }
            catch
            {
                // an exception occurred during save
                // at this point, the temporary file might not be created at all
                // or created but with incomplete data

                // instead, append the raw contents to the temporary file
                // so the data is not lost and can still be used later
                try
                {
                    // Appends unindented raw XML after whatever the failed writer left, so the
                    // file may not be well-formed.
                    File.AppendAllText(aPath, xmlContent.InnerXml);
                }
                catch
                {
                    // an exception occurred while trying to write the raw contents
                    // well, there is nothing we can do at this point, do nothing
                }
                // The finally block runs before this exception reaches the caller, so the
                // temporary file, if it exists, has already been moved to fileName.
                throw;                                      // rethrow exception so external modules are aware of the save failure
            }
            finally
            {
                // we should make sure the previous .xml file is removed (fileName)
                // if one exist from the last save, it has to be removed so it will not overlap
                // failures are logged
                try
                {
                    // Delete then Move is not atomic: if Move fails, the old file is gone, only
                    // the '~' file remains, and the error is logged, not thrown.
                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);              // delete the previous file
                    }

                    if (File.Exists(aPath))
                    {
                        File.Move(aPath, fileName);         // rename the temporary file in case previous .xml file is deleted without exception
                    }
                }
                catch(Exception e)
                {
                    // could not delete the previously exported file
                    BrumeLog.error(null, string.Format("Failed to save analyzer output because of: {0}", e.Message));   // log message to file
                }
            }
        }

        private static void AddAttribute(XmlElement elm, string attName, string attValue)
        {
            XmlAttribute att = elm.OwnerDocument.CreateAttribute(attName);
            att.Value = attValue;
            elm.Attributes.Append(att);
        }        
    }
}
