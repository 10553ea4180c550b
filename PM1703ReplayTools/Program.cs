/*
 * Console entry point: takes a settings file and one or more .n42 files named by the arguments,
 * hands them to Algorithm and prints its result. Any exception ends the run with only its message
 * printed, and the program then waits for a key.
 */
using System.IO;
using System.Linq;

using PM1703ReplayTools.ANSI;
using PM1703ReplayTools.Extensions;

namespace PM1703ReplayTools
{
    using System;

    class Program
    {
        static void Main(string[] args)
        {
            try { 
                Algorithm algo;
                // One argument is a directory that is searched recursively. Two arguments are a
                // settings file and one .n42 file, in that order. Any other count is an error.
                switch (args.Length)
                {
                    case 1:
                        if (!Directory.Exists(args[0]))
                        {
                            throw new ArgumentException(String.Format(Messages.DirectoryNotExists, args[0]));
                        }

                        var settingsFiles = Directory.GetFiles(args[0], "*.set", SearchOption.AllDirectories);
                        if (!settingsFiles.Any())
                        {
                           throw new ArgumentException(String.Format(Messages.SettingsFileNotExists, args[0]));
                        }
    
                        // Only the first .set file found is used; Directory.GetFiles gives no
                        // fixed order, so with several settings files the choice can vary.
                        algo = new Algorithm(settingsFiles.First());
                        var files = Directory.GetFiles(args[0], "*.n42", SearchOption.AllDirectories);
                        foreach (var file in files)
                        {
                            // Every .n42 file goes to the same Algorithm instance; when none is
                            // found, PrintResult still runs.
                            algo.Process(file);
                        }
                        break;
                    case 2:
                        if (!File.Exists(args[0]))
                        {
                            throw new ArgumentException(String.Format(Messages.FileNotExists, args[0]));
                        }

                        if (!File.Exists(args[1]))
                        {
                            throw new ArgumentException(String.Format(Messages.FileNotExists, args[1]));
                        }

                        algo = new Algorithm(args[0]);
                        algo.Process(args[1]);
                        
                        break;
                    default:
                        // Because this branch throws, algo is assigned on every path that reaches
                        // PrintResult.
                        throw new ArgumentException(Messages.NotEnoughParams);
                }
                
                algo.PrintResult();
            }
            catch (Exception ex)
            {
                // Only the message is shown, without the exception type or stack trace.
                Console.WriteLine(ex.Message);                
            }

            Console.ReadKey(true);
        }
    }
}
