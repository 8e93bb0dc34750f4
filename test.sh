#!/bin/bash
# Starts the site in the background (output in site.log), adds the tests' admin account,
# runs the tests against it, stops the site and exits with the tests' status.
cd "$(dirname "$0")"
./start.sh > site.log 2>&1 &
site=$!
trap 'kill $site; wait $site' EXIT
until curl -sf -o /dev/null http://127.0.0.1:8080/Home/Index; do
    kill -0 $site 2> /dev/null || { cat site.log; exit 1; }
    sleep 1
done
su postgres -c "psql -q -d melte -c \"INSERT INTO admins VALUES ('testadmin', 'testpassword') ON CONFLICT DO NOTHING\""
dotnet test tests
